using System;
namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Header record at the start of the cellar file. Its data follows the 4-byte code and length
	/// pair.
	/// </summary>
	public sealed class DocumentInfo : BaseObject
	{
		private string		m_name = string.Empty;
		private string		m_comment = string.Empty;
		private DateTime	m_creation;
		private DateTime	m_update;
		private string		m_uid = string.Empty;
		private string		m_linkedUid = string.Empty;

		private ulong		m_objectCount;
		private byte		m_majorVersion;
		private byte		m_minorVersion;
		private bool		m_isReadOnly;
		private bool		m_isLinked = false;
		private string		m_lastKey;
		private static byte reserveForFutureUse = 0;
		

		//	Last key (4)
		//	Cellar name (30  char)
		//	Cellar comment (60)
		//	Creation time (10)
		//	Update time (10)
		//	Code Major (1)
		//	Code Minor (1)
		//	ReadOnly (1)
		//	UID cellar (40)
		//	UID cellar linked (40)
		//	Is Linked ? (1)
		//	Reserved (1)
		//	RFU (4)

		internal DocumentInfo()
		{
			m_isReadOnly	= false;
			m_creation		= DateTime.Now;
			m_update		= DateTime.Now;
			// Initial key, sized to the 4-character key field.
			m_lastKey		= "1111";

			// Data starts after the 2-byte code and 2-byte length at the file start. WriteHeader
			// seeks to this same position 4 when updating.
			Offset			= 4;
		}
		
		/// <summary>
		/// Get or set the cellar name
		/// </summary>
		public string Name
		{
			get { return m_name; }
			set 
			{ 
				// Limited to 30 characters, the width Write pads the name to.
				m_name = Utils.EnsureString(value, 30);
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get the last used key
		/// </summary>
		public string Key
		{
			get { return m_lastKey; }
		}

		/// <summary>
		/// Get the cellar unique identifier
		/// </summary>
		public string UID
		{
			get { return m_uid; }
		}

		/// <summary>
		/// Indicates that this document is linked
		/// </summary>
		public bool IsLinked
		{
			get { return m_isLinked; }
		}

		/// <summary>
		/// Allow to linked a cellar
		/// </summary>
		/// <param name="value">True to link the cellar</param>
		internal void SetLinkedMode(bool value)
		{
			// Once linked, the document stays linked: later calls are ignored, including
			// SetLinkedMode(false).
			if (!m_isLinked)
			{
				m_isLinked = value;
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Set the linked cellar unique identifier
		/// </summary>
		public string LinkedCellarUid
		{
			get { return m_linkedUid; }
			set 
			{
				// Written padded to 40 characters, so the value must not exceed 40 or the record
				// grows past Length.
				m_linkedUid = value;
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Allow to set a new unique identifier
		/// </summary>
		/// <param name="value">A MibeTo valid unique identifier</param>
		internal void SetUID(string value)
		{
			// Padded to 40 characters in Write, like the linked UID.
			m_uid = value;
			SetState(ObjectState.Update);
		}

		/// <summary>
		/// Set the last valid key based on cellar file
		/// </summary>
		/// <param name="key"></param>
		internal void SetKey(string key)
		{
			m_lastKey = key;
			SetState(ObjectState.Update);
		}

		/// <summary>
		/// Get or set the document comment
		/// </summary>
		public string Comment
		{
			get { return m_comment; }
			set 
			{
				m_comment = Utils.EnsureString(value, 60);
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get the minor document version
		/// </summary>
		public byte MinorVersion
		{
			get { return m_minorVersion; }
		}

		/// <summary>
		/// Get the major document version
		/// </summary>
		public byte MajorVersion
		{
			get { return m_majorVersion; }
		}

		/// <summary>
		/// Allow to changed the version code
		/// </summary>
		/// <param name="major">Major version number (0 - 255)</param>
		/// <param name="minor">Minor version number (0 - 255)</param>
		internal void SetVersion(byte major, byte minor)
		{
			// Unlike the other setters, this does not mark the object for update. A version change
			// is only saved with some other change.
			m_majorVersion = major;
			m_minorVersion = minor;
		}

		/// <summary>
		/// Get if the cellar is read-only
		/// </summary>
		public bool IsReadOnly
		{
			get { return m_isReadOnly; }
			set 
			{
				m_isReadOnly = value;
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get the current count of object in cellar
		/// </summary>
		public ulong ObjectCount
		{
			get { return m_objectCount; }
		}

		/// <summary>
		/// Does not change the state, unlike SetObjectCount. The count is not part of the header
		/// record written or loaded here.
		/// </summary>
		internal void Increment()
		{
			m_objectCount++;
		}

		/// <summary>
		/// Set the object count in the cellar
		/// </summary>
		/// <param name="value"></param>
		internal void SetObjectCount(ulong value)
		{
			m_objectCount = value;
			SetState(ObjectState.Update);
		}

		/// <summary>
		/// Get the cellar creation time
		/// </summary>
		public DateTime CreationTime
		{
			get {  return m_creation; }
		}

		/// <summary>
		/// Get the cellar last update time
		/// </summary>
		public DateTime UpdateTime
		{
			get {  return m_update; }
		}

		/// <summary>
		/// Get the object type
		/// </summary>
		/// <returns></returns>
		public override ObjectType ObjectType
		{
			get { return ObjectType.Header; } 
		}

		/// <summary>
		/// Get the length of the record in the cellar file
		/// </summary>
		public override ushort Length 
		{
			// 203 is the sum of the layout above: 4 + 30 + 60 + 10 + 10 + 1 + 1 + 1 + 40 + 40 + 1
			// + 1 + 4.
			get { return (ushort)(base.Length + 203); }
		}

		/// <summary>
		/// Write object to a byte array
		/// </summary>
		/// <param name="manager">The bytes manager destination</param>
		internal override bool Write(BytesManager manager)
		{
			// The update time is stamped at every serialization, so UpdateTime reflects the last
			// save.
			m_update = DateTime.Now;
			
			//	Last key (4)
			//	Cellar name (30  char)
			//	Cellar comment (60)
			//	Creation time (10)
			//	Update time (10)
			//	Code Major (1)
			//	Code Minor (1)
			//	ReadOnly (1)
			//	UID cellar (40)
			//	UID cellar linked (40)
			//	Is Linked ? (1)
			//	Reserved (1)
			//	RFU (4)
			manager.Write(m_lastKey);
			manager.Write(Name.PadRight(30, ' '));
			manager.Write(Comment.PadRight(60, ' '));
			// Each date takes the 10-character field only while the culture date separator is a
			// single character.
			manager.Write(DateTimeUtility.Get(CreationTime));
			manager.Write(DateTimeUtility.Get(UpdateTime));
			manager.Write(MajorVersion);
			manager.Write(MinorVersion);
			manager.Write(IsReadOnly);
			manager.Write(m_uid.PadRight(40, ' '));
			manager.Write(m_linkedUid.PadRight(40, ' '));
			manager.Write(m_isLinked);
			// Reserved
			manager.Write((byte)0);
			// Reserved for futur use
			manager.Write(reserveForFutureUse);
			manager.Write(reserveForFutureUse);
			manager.Write(reserveForFutureUse);
			manager.Write(reserveForFutureUse);
			return true;
		}

		/// <summary>
		/// Load object from a byte array
		/// </summary>
		/// <param name="manager">The bytes manager source</param>
		internal override bool Load(BytesManager manager)
		{
			// Fields must be read in the order Write puts them. The last 5 reserved bytes are not
			// read. Strings keep their padding, so Name and Comment may carry trailing spaces.
			m_lastKey	= manager.GetString(Constants.KEY_LENGTH);
			m_name		= manager.GetString(30);
			m_comment	= manager.GetString(60);
			m_creation	= DateTimeUtility.Get(manager.GetString(10));
			m_update	= DateTimeUtility.Get(manager.GetString(10));
			m_majorVersion = manager.GetByte();
			m_minorVersion = manager.GetByte();
			m_isReadOnly   = manager.GetBool();
			m_uid			= manager.GetString(40);
			m_linkedUid		= manager.GetString(40);
			m_isLinked		= manager.GetBool();
 
			return true;
		}		
	}
}
