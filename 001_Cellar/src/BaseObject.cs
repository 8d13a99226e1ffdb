using System;

namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// This is the base object that contains common properties and methods for all objects
	/// </summary>
	public abstract class BaseObject
	{
		public event EventHandler StateChange=null;
		
		/// <summary>
		/// The length of data on the disk
		/// </summary>
		public virtual ushort Length
		{
			// Two keys plus the linked-state byte written by Write. Subclasses add the size of
			// whatever they append.
			get {return 9;}
		}
		/// <summary>
		/// If this object is MarkedAsDeleted, it tells if we allow to delete
		/// </summary>
		public virtual bool AllowDelete
		{
			get {return true;}
		}
		/// <summary>
		/// When loading data, its the function that update UI. 
		/// </summary>
		public virtual bool AllowUpdate
		{
			get {return true;}
		}
		/// <summary>
		/// Load data from a datamanager
		/// </summary>
		/// <param name="manager"></param>
		/// <returns></returns>
		virtual internal bool Load(BytesManager manager)
		{
			// Field order must match Write exactly. Every subclass reads the base fields first.
			m_systemUid=manager.GetString(Constants.KEY_LENGTH);
			m_linkedUid=manager.GetString(Constants.KEY_LENGTH);
			m_linkedState=(LinkedState)manager.GetByte();
			return true;
		}
		/// <summary>
		/// Write data to a datamanager
		/// </summary>
		/// <param name="manager"></param>
		/// <returns></returns>
		virtual internal bool Write(BytesManager manager)
		{
			manager.Write(m_systemUid);
			manager.Write(m_linkedUid);
			manager.Write((byte)m_linkedState);
			return true;
		}
		/// <summary>
		/// Set the state of Link of the object and mark it to sync to destination
		/// </summary>
		/// <param name="state"></param>
		internal void SetLinkedState(LinkedState state)
		{
			// Only a real change marks the object for update.
			if(state!=m_linkedState)
			{
				m_linkedState=state;
				SetState(ObjectState.Update);
			}
		}
		/// <summary>
		/// Enqueue object to the sync queue.
		/// </summary>
		/// <remarks>
		/// Changes will be applied with next sync.
		/// </remarks>
		public void SendToSyncQueue()
		{
			SetLinkedState(LinkedState.Change);
		}
		/// <summary>
		/// Reset the state of sync of the item
		/// </summary>
		public void ResetSyncState()
		{
			SetLinkedState(LinkedState.None);
		}
		/// <summary>
		/// Unique ID of the object into the cellar
		/// </summary>
		public string SystemUID
		{
			get {return m_systemUid;}
		}
		/// <summary>
		/// Unique ID of the linked object
		/// </summary>
		public string LinkedSystemUid
		{
			get {return m_linkedUid;}
		}
		/// <summary>
		/// Does not change the state, so the new linked UID is written only with a later save.
		/// </summary>
		public void SetLinkedSystemUid(string uid)
		{
			m_linkedUid=uid;
		}
		virtual public ObjectType ObjectType
		{
			get {return  ObjectType.Unknow;}
		}
		internal void SetSystemUID(string uid)
		{
			m_systemUid=uid;
		}
		public ObjectState State
		{
			get {return m_state;}
		}
		public LinkedState LinkedState
		{
			get {return m_linkedState;}
		}
		/// <summary>
		/// A New object ignores every SetState, including a reset to None. Only SetToNone leaves
		/// New. In any other state StateChange is raised on each call, even when the state is
		/// unchanged.
		/// </summary>
		virtual internal void SetState(ObjectState state)
		{
			if(m_state!=ObjectState.New)
			{
				m_state=state;
				OnStateChange(new EventArgs());
			}
		}
		/// <summary>
		/// Bypasses the New guard and raises no StateChange. Used once data has been loaded from
		/// the file.
		/// </summary>
		internal void SetToNone()
		{
			m_state=ObjectState.None;
		}
		protected virtual void OnStateChange(EventArgs e)
		{
			if(StateChange!=null) StateChange(this,e);
		}
		internal long Offset
		{
			get {return m_offSet;}
			set {m_offSet=value;}
		}
		/// <summary>
		/// Allow to store a object to a file
		/// </summary>
		virtual public void Save()
		{
			// Objects in state None are not written. SetCellar must have been called first, or
			// m_cellar is null.
			if(State!=ObjectState.None)
				m_cellar.Save(Convert.ToUInt16(ObjectType),this);
		}
		internal void SetCellar(Cellar cellar)
		{
			m_cellar=cellar;
		}
		public Cellar Cellar
		{
			get {return m_cellar;}
		}
		private Cellar m_cellar;
		private string m_systemUid=Constants.EMPTY_UID;
		private ObjectState m_state=ObjectState.None;
		private long	m_offSet=0;
		private LinkedState m_linkedState=LinkedState.None;
		private string m_linkedUid=Constants.EMPTY_UID;
	}
}
