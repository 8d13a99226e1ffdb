using System;

namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// This is a base class for objects that contains a named id. 
	/// ex : Category, BottleType, Area....
	/// </summary>
	public class  BaseItem:BaseObject
	{
		/// <summary>
		/// Name
		/// </summary>
		public string Name
		{
			get {return m_name.Trim();}
			set 
			{
				
				m_name=Utils.EnsureString(value,Constants.BASE_ITEM_NAME_LENGTH);
				SetState(ObjectState.Update);
			}
		}
		/// <summary>
		/// Data Length
		/// </summary>
		public override ushort Length
		{
			// Fixed name field width added to the base record size.
			get {return Convert.ToUInt16(Constants.BASE_ITEM_NAME_LENGTH+base.Length);}
		}

		/// <summary>
		/// Save Data
		/// </summary>
		/// <param name="manager"></param>
		/// <returns></returns>
		override internal bool Write(BytesManager manager)
		{
			base.Write(manager);
			// Padding keeps the record at the fixed size counted in Length.
			manager.Write(m_name.PadRight(Constants.BASE_ITEM_NAME_LENGTH,' '));
			return true;
		}
		/// <summary>
		/// Load Data
		/// </summary>
		/// <param name="manager"></param>
		/// <returns></returns>
		override internal bool Load(BytesManager manager)
		{
			base.Load(manager);
			m_name=manager.GetString(Constants.BASE_ITEM_NAME_LENGTH);
			return true;
		}
		/// <summary>
		/// Return the name of the object
		/// </summary>
		/// <returns></returns>
		override public string ToString()
		{
			return m_name;
		}
		/// <summary>
		/// Writes the deletion immediately rather than waiting for a later Save.
		/// </summary>
		public void Delete()
		{
			SetState(ObjectState.Delete);
			base.Save();
		}
		protected BaseItem(){}
		private string m_name=string.Empty;
	}
}
