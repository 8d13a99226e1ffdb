/*
 * Uploads every locally changed cellar object to the server one record at a time and stores the
 * uid the server returns on each. Initialize fills an ObjectListHelper with the changed objects
 * and rewinds the cursor. Each SendMessage call then builds a PUT_NEXT_OBJECT message for the next
 * object and remembers that object as the working object. The following SYS_UID reply is applied
 * to that object, so sends and handles must alternate, and SendMessage returns null once the list
 * is used up.
 */
using System;

namespace MibeTo.Mobile.Framework
{
	public class ClientPutAllObject : ClientSocketListener
	{
		/// <summary>
		/// Holds the changed objects in upload order; it is rebuilt on every Initialize.
		/// </summary>
		private ObjectListHelper m_listHelper = new ObjectListHelper();
		/// <summary>
		/// The object whose uid reply is awaited; it is null before the first send and after the
		/// list runs out, and in that state any reply is refused.
		/// </summary>
		private BaseObject      m_workingObject = null;
		private int             m_index = 0;

		internal ClientPutAllObject(SyncClient client) : base(client)
		{
		}

		/// <summary>
		/// Returns null once m_index reaches the list count; for example, with 3 changed objects
		/// the fourth call yields null.
		/// </summary>
		public override Message SendMessage()
		{
			if (m_index < m_listHelper.Count)
			{
				m_workingObject = m_listHelper[m_index];
				m_index++;
				return BuildMessage(m_workingObject);
			}
			m_workingObject = null;
			return null;
		}

		/// <summary>
		/// Picks the record layout from the object type. Owner and Provider share the contact
		/// layout, and any type not named here gets the short name-only layout through a cast to
		/// BaseItem.
		/// </summary>
		private Message BuildMessage(BaseObject obj)
		{
			Message msg = null;
			if (obj.ObjectType == ObjectType.Wine)
			{
				msg = BuildWine(obj);
			}
			else if (obj.ObjectType == ObjectType.PurchaseSales)
			{
				msg = BuildPurchaseSales(obj);
			}
			else if (obj.ObjectType == ObjectType.RackItem)
			{
				msg = BuildRackItem(obj);
			}
			else if (obj.ObjectType == ObjectType.Owner || obj.ObjectType == ObjectType.Provider)
			{
				msg = BuildContact(obj);
			}
			else
			{
				msg = BuildItem(obj);
			}
			return msg;
		}

		/// <summary>
		/// Field order mirrors the order in which CompleteSync.SetWine reads a wine record after
		/// the leading record-type byte. Text fields are padded with spaces to fixed widths so the
		/// reader can take fixed-size slices and trim them.
		/// </summary>
		private Message BuildWine(BaseObject obj)
		{
			Message msg = null;
			Wine w = (Wine)obj;
			// The size argument fixes the payload buffer: appends past it fail, and Message.Length
			// reports the full size even if fewer bytes were written.
			msg = new Message(MessageConstants.PUT_NEXT_OBJECT, false, 363);
			msg.AppendByte(GetRecordType(w.ObjectType));
			msg.AppendString(w.LinkedSystemUid);
			msg.AppendString(w.Reference.PadRight(10));
			msg.AppendString(w.Name.PadRight(60));
			msg.AppendString(w.Comment.PadRight(200));
			msg.AppendString(DateTimeUtility.Get(w.CreateTime));
			msg.AppendString(DateTimeUtility.Get(w.UpdateTime));
			msg.AppendFloat(w.BuyPrice);
			msg.AppendFloat(w.EvaluatePrice);
			msg.AppendUshort(w.ConsumeMin);
			msg.AppendUshort(w.ConsumeMax);
			msg.AppendUshort(w.BestMin);
			msg.AppendUshort(w.BestMax);
			msg.AppendByte(w.GeneralNote);
			msg.AppendUshort(w.Year);
			msg.AppendByte(w.Temperature);
			msg.AppendByte((byte)w.Food);
			msg.AppendByte((byte)w.WineColor);
			msg.AppendString(w.Appellation.LinkedSystemUid);
			msg.AppendString(w.Country.LinkedSystemUid);
			msg.AppendString(w.Cepage.LinkedSystemUid);
			msg.AppendString(w.Area.LinkedSystemUid);
			msg.AppendString(w.BottleType.LinkedSystemUid);
			msg.AppendString(w.Classification.LinkedSystemUid);
			msg.AppendString(w.Owner.LinkedSystemUid);
			// Fills the key slot that follows the owner with the empty uid; CompleteSync.SetWine
			// reads this slot and discards it.
			msg.AppendString(Constants.EMPTY_UID);
			msg.AppendString(w.Category.LinkedSystemUid);
			msg.AppendFloat(w.Degree);
			msg.AppendBool(w.ManualManagement);
			msg.AppendUshort(w.Bottles);
			msg.AppendString("0");
			msg.AppendString("0");
			msg.AppendString("0");
			return msg;
		}

		private Message BuildPurchaseSales(BaseObject obj)
		{
			Message msg = null;
			PurchaseSales p = (PurchaseSales)obj;
			msg = new Message(MessageConstants.PUT_NEXT_OBJECT, false, 284);
			msg.AppendByte(GetRecordType(p.ObjectType));
			msg.AppendString (p.LinkedSystemUid);
			msg.AppendString(p.Wine.LinkedSystemUid.PadRight(Constants.KEY_LENGTH));
			msg.AppendString(p.Provider.LinkedSystemUid.PadRight(Constants.KEY_LENGTH));
			msg.AppendString(DateTimeUtility.Get(p.Date));
			msg.AppendFloat(p.Price);
			msg.AppendByte(p.ConsumeBottles);
			msg.AppendByte(p.PurchaseBottles);
			msg.AppendString(p.Comment.PadRight(255));
			return msg;
		}

		private Message BuildRackItem(BaseObject obj)
		{
			Message msg = null;
			RackItem rk = (RackItem)obj;
			msg = new Message(MessageConstants.PUT_NEXT_OBJECT, false, 55);
			msg.AppendByte(GetRecordType(rk.ObjectType));
			msg.AppendString (rk.LinkedSystemUid);
			msg.AppendString(rk.Parent.LinkedSystemUid);
			// An empty rack cell sends the empty uid in place of a wine uid, so the reader
			// resolves no wine for it and queues it on no wine.
			if (rk.IsEmpty)
			{
				msg.AppendString(Constants.EMPTY_UID);
			}
			else
			{
				msg.AppendString(rk.Wine.LinkedSystemUid);
			}
			msg.AppendByte(rk.Column);
			msg.AppendByte(rk.Row);
			return msg;
		}

		private Message BuildContact(BaseObject obj)
		{
			Message msg = null;
			Contact c = (Contact)obj;
			msg = new Message(MessageConstants.PUT_NEXT_OBJECT, false, 435);
			msg.AppendByte(GetRecordType(c.ObjectType));
			msg.AppendString(c.LinkedSystemUid);
			msg.AppendString(c.Name.PadRight(60));
			msg.AppendString(c.Address1.PadRight(100));
			msg.AppendString(c.Address2.PadRight(100));
			msg.AppendString(c.Phone.PadRight(20));
			msg.AppendString(c.Fax.PadRight(20));
			msg.AppendString(c.Email.PadRight(30));
			msg.AppendString(c.ZipCode.PadRight(10));
			msg.AppendString(c.City.PadRight(30));
			msg.AppendString(c.Web.PadRight(60));
			return msg;
		}

		private Message BuildItem(BaseObject obj)
		{
			Message msg = null;
			BaseItem it = (BaseItem)obj;
			msg = new Message(MessageConstants.PUT_NEXT_OBJECT, false, 55);
			msg.AppendByte(GetRecordType(it.ObjectType));
			msg.AppendString(it.LinkedSystemUid.PadRight(Constants.KEY_LENGTH));
			msg.AppendString(it.Name.PadRight(Constants.BASE_ITEM_NAME_LENGTH));

			return msg;
		}

		/// <summary>
		/// Maps object types to the one-byte record codes; CompleteSync.GetTypeFromCode is the
		/// inverse mapping, and any type not listed yields 0.
		/// </summary>
		private byte GetRecordType(ObjectType type)
		{
			byte code = 0;
			switch (type)
			{
				case ObjectType.Country:
					code = 1;
					break;
				case ObjectType.Area:
					code = 2;
					break;
				case ObjectType.Name:
					code = 3;
					break;
				case ObjectType.TypeOfWine:
					code = 4;
					break;
				case ObjectType.Category:
					code = 5;
					break;
				case ObjectType.BottleType:
					code = 6;
					break;
				case ObjectType.Classification:
					code = 7;
					break;
				case ObjectType.Provider:
					code = 8;
					break;
				case ObjectType.Owner:
					code = 9;
					break;
				case ObjectType.Wine:
					code = 10;
					break;
				case ObjectType.PurchaseSales:
					code = 11;
					break;
				case ObjectType.Rack:
					code = 12;
					break;
				case ObjectType.RackItem:
					code = 13;
					break;
				case ObjectType.Note:
					code = 14;
					break;
			}
			return code;
		}

		/// <summary>
		/// Only SYS_UID replies belong to this exchange; any other header returns false and leaves
		/// the working object untouched.
		/// </summary>
		public override bool HandleMessage(Message msg)
		{
			if (msg.Header != MessageConstants.SYS_UID)
				return false;
			return ProcessMessage(msg);
		}

		/// <summary>
		/// Reads the KEY_LENGTH-character uid the server assigned and stores it on the object just
		/// sent. It then resets that object's sync state and saves it. With no working object, the
		/// reply is refused.
		/// </summary>
		private bool ProcessMessage(Message m)
		{
			if (m_workingObject != null)
			{
				m_workingObject.SetLinkedSystemUid(m.GetString(Constants.KEY_LENGTH));

				m_workingObject.ResetSyncState();
				m_workingObject.Save();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Rebuilds the list from the client's cellar and rewinds the cursor, so a new upload pass
		/// starts again from the first changed object.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			m_listHelper.Build(Client.Cellar);	
			m_workingObject = null;
			m_index = 0;
		}
	}
}
