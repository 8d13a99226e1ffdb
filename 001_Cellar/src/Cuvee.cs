using System;

namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Cuvée of a wine
	/// </summary>
	public class Cuvee : BaseObject
	{
		private const int NAME_LENGTH = 250;

		private string m_name = string.Empty;
		private string m_wineSystemUid = Constants.EMPTY_UID;
		private Wine m_wine = null;

		internal Cuvee() 
		{
		}

		/// <summary>
		/// Get or set cuvée name
		/// </summary>
		public string Name
		{
			get 
			{ 
				// Load reads the name at its full padded width, so trailing spaces are trimmed
				// here. The setter compares against the untrimmed field.
				return m_name.Trim(); 
			}
			set 
			{
				if (value != m_name)
				{
					// The stored name must fit NAME_LENGTH, because Write pads it to exactly that
					// width and Length reserves no more.
					m_name = Utils.EnsureString(value, NAME_LENGTH);
					SetState(ObjectState.Update);
				}
			}
		}

		/// <summary>
		/// Get the length of the record in the cellar file
		/// </summary>
		public override ushort Length 
		{
			// Record size is the name field of 250 characters, the base part, 4 for the wine UID
			// written before the name, and 1 for the trailing flag byte. For example, a base part
			// of 10 gives 250 + 10 + 4 + 1 = 265.
			get { return (ushort)(NAME_LENGTH + base.Length + 4 + 1); }
		}

		/// <summary>
		/// Get the Wine Unique identifier
		/// </summary>
		internal string WineSystemUid
		{
			get { return m_wineSystemUid; }
		}

		/// <summary>
		/// Set the wine that contain this Cuvée
		/// </summary>
		/// <param name="wine"></param>
		internal void SetParent(Wine wine)
		{
			if (wine == null)
				throw new ArgumentNullException("wine");
			m_wine = wine;
			SetState(ObjectState.Update);
		}

		/// <summary>
		/// Update Cuvée in file
		/// </summary>
		/// <returns></returns>
		public void Save()
		{
			// Write reads m_wine.SystemUID, so a Cuvée is only saved once SetParent has given it a
			// wine.
			if (m_wine != null)
				base.Save();
		}

		/// <summary>
		/// Write object to a byte array
		/// </summary>
		/// <param name="manager"></param>
		internal override bool Write(BytesManager manager)
		{
			base.Write(manager);
			manager.Write(m_wine.SystemUID);
			manager.Write(m_name.PadRight(NAME_LENGTH, ' '));
			manager.Write((byte)0); // Indicate default cuvée
			return true;
		}

		/// <summary>
		/// Load object from a byte array
		/// </summary>
		/// <param name="manager"></param>
		internal override bool Load(BytesManager manager)
		{
			base.Load(manager);
			m_wineSystemUid = manager.GetString(Constants.KEY_LENGTH);
			// Fields are read in the order Write puts them. The trailing flag byte is left unread.
			m_name = manager.GetString(NAME_LENGTH);			
			return true;
		}

		public override string ToString()
		{
			return Name;
		}

		public override ObjectType ObjectType
		{
			get { return ObjectType.InternalCuvee; }
		}
	}
}
