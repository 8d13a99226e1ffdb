/*
 * Links a wine to a grape type with a percentage. It stores both links as UIDs and resolves them
 * through the Cellar on each get. A UID that no longer resolves is cleared. Setters mark the
 * object as Update so that Save persists it.
 */
using System;

namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Constitution object
	/// </summary>
	public class Assembly : BaseObject, IIndexContainer
	{
		internal Assembly(Wine parent)
		{
			// A null parent is rejected before its UID is read.
			if(parent==null) throw new ArgumentNullException("parent");
			m_wineUid=parent.SystemUID;
		}
		internal Assembly(){}

		public override ObjectType ObjectType
		{
			get {return ObjectType.Assembly;}
		}

		public override ushort Length
		{
			// Adds 11 bytes to BaseObject's length to cover the fields this class appends in
			// Write.
			get {return Convert.ToUInt16(base.Length+11);}
		}
		/// <summary>
		/// pourcentage (from 0 to 100)
		/// </summary>
		public byte Percent
		{
			get {return m_percent;}
			set 
			{
				// Accepts 0 to 100: 101 throws, while 100 is stored. Setting the same value does
				// not mark Update.
				if(value>100) throw new ArgumentOutOfRangeException("value");
				if(value!=m_percent)
				{
					m_percent=value;
					SetState(ObjectState.Update);
				}
			}
		}
		/// <summary>
		/// Parent wine object
		/// </summary>
		public Wine Wine
		{
			get 
			{
				if(m_wineUid==Constants.EMPTY_UID) return null;
				Wine r=(Wine)Cellar.Get((ushort)ObjectType.Wine,m_wineUid);
				if(r==null) 
				{
					// A stale UID is cleared without SetState, so later gets return null without a
					// lookup.
					m_wineUid=Constants.EMPTY_UID;
				}
				return r;
			}
			set 
			{
				// Marks Update even when the wine is unchanged.
				if(value==null) m_wineUid=Constants.EMPTY_UID;
				else m_wineUid=value.SystemUID;
				SetState(ObjectState.Update);
			}
		}
		public void SendToDeleteQueue()
		{
			SetState(ObjectState.Delete);
		}
		public TypeOfWine Cepage
		{
			get 
			{
				// Returns TypeOfWine.Empty instead of null for an unset or stale grape type.
				if(m_typeOfWineUid==Constants.EMPTY_UID) return TypeOfWine.Empty;
				TypeOfWine r=(TypeOfWine)Cellar.Get((ushort)ObjectType.TypeOfWine,m_typeOfWineUid);
				if(r==null) 
				{
					r=TypeOfWine.Empty;
					m_typeOfWineUid=Constants.EMPTY_UID;
				}
				return r;
			}
			set 
			{
				if(value==null) 
				{
					if(m_typeOfWineUid!=Constants.EMPTY_UID)
					{
						m_typeOfWineUid=Constants.EMPTY_UID;
						SetState(ObjectState.Update);
					}
				}
				else if(m_typeOfWineUid!=value.SystemUID)
				{
					m_typeOfWineUid=value.SystemUID;
					SetState(ObjectState.Update);
				}
				SetState(ObjectState.Update);
			}
		}

		internal override bool Load(BytesManager manager)
		{
			// Reads the fields in the order Write emits them: base fields, wine UID, type UID,
			// then percent.
			base.Load (manager);
			m_wineUid=manager.GetString(Constants.KEY_LENGTH);
			m_typeOfWineUid=manager.GetString(Constants.KEY_LENGTH);
			m_percent=manager.GetByte();
			return true;
		}
		internal override bool Write(BytesManager manager)
		{
			base.Write (manager);
			manager.Write(m_wineUid);
			manager.Write(m_typeOfWineUid);
			manager.Write(m_percent);
			// Two zero bytes follow the percent; Load does not read them back.
			manager.Write((byte)0);
			manager.Write((byte)0);
			return true;
		}
		/// <summary>
		/// Reference of the owner
		/// </summary>
		public string ForeignKey
		{
			get 
			{
				// Returns the stored UID without a lookup, so it may name a wine that no longer
				// exists.
				return m_wineUid;
			}
		}
		private byte	m_percent=0;
		private string	m_wineUid=Constants.EMPTY_UID;
		private string	m_typeOfWineUid=Constants.EMPTY_UID;

	}
}
