/*
 * Pushes locally changed cellar records to the server one at a time and stores the server-assigned
 * identifier on each. Initialize fills m_listHelper from the client's cellar and rewinds m_index.
 * SyncClient then calls SendMessage, writes the frame, reads one reply and passes it to
 * HandleMessage, repeating until SendMessage returns null or HandleMessage returns false.
 * m_workingObject ties each reply to the record just sent, so a reply only has meaning after the
 * SendMessage that produced it. Wines, purchases, notes, rack items, contacts and base items are
 * written field by field in the same order that UpdateSync reads them back.
 */
using System;

namespace MibeTo.Mobile.Framework 
{
	///<summary>
	/// Envois les fiches modifier / ajouter vers le serveur
	/// <code>
	/// Message en envoi :
	///  Header (12)
	///    byte			Record Type
	///    byte[4]		Record SystemUid conserned by message
	///    byte[50]		Record name for some type
	/// Message en retour :
	///  Header (13)
	///    byte[4]		SystemUid attribué par le serveur
	///  Exemple : Création d'une appellation, type = 3, SystemUid = 1234 name = "Nom de l'appellation"
	/// </code>
	///</summary>
	public class PartialSync : ClientSocketListener
	{
		//********************************************************************/
		// Construction / Destruction
		//********************************************************************/
		#region Construction / Destruction

		internal PartialSync(SyncClient client) : base(client) 
		{
		}

		#endregion Construction / Destruction


		/// <summary>
		/// Records to send, built from the cellar in Initialize; m_index is the position of the
		/// next one to send.
		/// </summary>
		private ObjectListHelper m_listHelper = new ObjectListHelper();
		/// <summary>
		/// Record whose message SendMessage returned last. ProcessMessage writes the server reply
		/// into it. It is null before the first send and after the list runs out.
		/// </summary>
		private BaseObject m_workingObject = null;
		private int m_index = 0;

		public override Message SendMessage() 
		{
			// Each call uses up one entry. With three records the first three calls return
			// messages and the fourth returns null, which ends SyncClient's send loop for this
			// listener.
			if(m_index < m_listHelper.Count)
			{
				m_workingObject = m_listHelper[m_index];
				m_index++;
				return BuildMessage(m_workingObject);
			}
			// Clearing the working record makes a late reply return false in ProcessMessage
			// instead of changing the last record sent.
			m_workingObject = null;
			return null;
		}

		// Method in charge of building objects send to server / pocket
		private Message BuildMessage(BaseObject obj)
		{
			// The layout is chosen by ObjectType. Each layout starts with the GetRecordType code
			// and the record's own linked uid, followed by its fields. PadRight only adds spaces
			// up to the width and never truncates, so a longer value is written at its full
			// length.
			Message msg = null;
			if(obj.ObjectType == ObjectType.Wine)
			{
				Wine wine = (Wine)obj;
				// Appellation, country, owner and the other references are sent as their linked
				// uids, so the wine points to them by the server's identifier.
				msg = new Message(MessageConstants.PUT_NEXT_OBJECT, false, 363);
				msg.AppendByte(GetRecordType(wine.ObjectType));
				msg.AppendString(wine.LinkedSystemUid); 
				msg.AppendString(wine.Reference.PadRight(10, ' '));
				msg.AppendString(wine.Name.PadRight(60, ' '));
				msg.AppendString(wine.Comment.PadRight(200, ' '));
				msg.AppendString(DateTimeUtility.Get(wine.CreateTime));
				msg.AppendString(DateTimeUtility.Get(wine.UpdateTime));
				msg.AppendFloat(wine.BuyPrice);
				msg.AppendFloat(wine.EvaluatePrice );
				msg.AppendUshort(wine.ConsumeMin);
				msg.AppendUshort(wine.ConsumeMax);
				msg.AppendUshort(wine.BestMin);
				msg.AppendUshort(wine.BestMax);
				msg.AppendByte(wine.GeneralNote);
				msg.AppendUshort(wine.Year);
				msg.AppendByte(wine.Temperature);
				msg.AppendByte((byte)wine.Food);
				msg.AppendByte((byte)wine.WineColor);
				msg.AppendString(wine.Appellation.LinkedSystemUid); 
				msg.AppendString(wine.Country.LinkedSystemUid); 
				msg.AppendString(wine.Cepage.LinkedSystemUid); 
				msg.AppendString(wine.Area.LinkedSystemUid); 
				msg.AppendString(wine.BottleType.LinkedSystemUid); 
				msg.AppendString(wine.Classification.LinkedSystemUid); 
				msg.AppendString(wine.Owner.LinkedSystemUid); 
				// Fills the slot that UpdateSync.SetWine reads and discards as UbicationID, so the
				// category and later fields stay at their positions.
				msg.AppendString(Constants.EMPTY_UID);
				msg.AppendString(wine.Category.LinkedSystemUid);
				msg.AppendFloat(wine.Degree);
				msg.AppendBool(wine.ManualManagement);    
				msg.AppendUshort(wine.Bottles);
				// Three "0" strings follow Bottles; SetWine reads nothing after Bottles.
				msg.AppendString("0");
				msg.AppendString("0");
				msg.AppendString("0");
			}
			else if(obj.ObjectType == ObjectType.PurchaseSales)
			{
				PurchaseSales purchase = (PurchaseSales)obj;
				msg = new Message(MessageConstants.PUT_NEXT_OBJECT, false, 284);
				msg.AppendByte(GetRecordType(purchase.ObjectType));
				msg.AppendString(purchase.LinkedSystemUid); 
				// The wine and provider uids are padded to KEY_LENGTH so the date and the fields
				// after it start at fixed offsets.
				msg.AppendString(purchase.Wine.LinkedSystemUid.PadRight(Constants.KEY_LENGTH, ' '));
				msg.AppendString(purchase.Provider.LinkedSystemUid.PadRight(Constants.KEY_LENGTH, ' '));
				msg.AppendString(DateTimeUtility.Get(purchase.Date));
				msg.AppendFloat(purchase.Price);
				msg.AppendByte(purchase.ConsumeBottles);
				msg.AppendByte(purchase.PurchaseBottles);
				msg.AppendString(purchase.Comment.PadRight(255, ' '));
			}
			else if(obj.ObjectType == ObjectType.Note)
			{
				Note note = (Note)obj;
				msg = new Message(MessageConstants.PUT_NEXT_OBJECT, false, 1600);
				msg.AppendByte(GetRecordType(note.ObjectType));
				msg.AppendString(note.LinkedSystemUid); 
				msg.AppendString(note.Wine.LinkedSystemUid); 
				msg.AppendString(DateTimeUtility.Get(note.CreationTime));
				msg.AppendString(DateTimeUtility.Get(note.UpdatedTime));
				msg.AppendString(note.Name.PadRight(30, ' '));
				msg.AppendString(note.TastingWith.PadRight(200, ' '));
				msg.AppendString(note.Comment.PadRight(200, ' '));
				msg.AppendByte(note.VisualNote);
				msg.AppendString(note.VisualComment.PadRight(200, ' '));
				msg.AppendByte(note.OlfactiveNote);
				msg.AppendString(note.OlfactiveComment.PadRight(200, ' '));
				msg.AppendByte(note.GustatoryNote);
				msg.AppendString(note.GustatoryComment.PadRight(200, ' '));
				msg.AppendString(note.GustatoryComment2.PadRight(200, ' '));
				msg.AppendString(note.FollowingDay.PadRight(100, ' '));
				msg.AppendByte(note.Pai);
				msg.AppendString(note.Components.PadRight(200, ' '));
				msg.AppendByte((byte)note.Carafage);
				msg.AppendByte((byte)note.VisualIntensity);
				msg.AppendByte((byte)note.VisualColor);
				msg.AppendByte((byte)note.OlfactiveIntensity);
				msg.AppendByte((byte)note.Matter);
				msg.AppendByte((byte)note.Harmonize);
				msg.AppendByte((byte)note.Aromatic);
				msg.AppendByte((byte)note.FinalAromatic);
				msg.AppendByte((byte)note.Dominant);
				msg.AppendByte((byte)note.Skeleton);
				msg.AppendByte((byte)note.Complexity);
				msg.AppendByte((byte)note.OlfDominant);
			}
			else if(obj.ObjectType == ObjectType.RackItem)
			{
				RackItem item = (RackItem)obj;
				msg = new Message(MessageConstants.PUT_NEXT_OBJECT, false, 55);
				msg.AppendByte(GetRecordType(item.ObjectType));
				msg.AppendString(item.LinkedSystemUid); 
				msg.AppendString(item.Parent.LinkedSystemUid);
				// An empty rack slot has no wine, so the empty-uid marker fills the wine field.
				if(item.IsEmpty)
				{
					msg.AppendString(Constants.EMPTY_UID);
				}
				else
				{
					msg.AppendString(item.Wine.LinkedSystemUid);
				}
				msg.AppendByte(item.Column);
				msg.AppendByte(item.Row);
			}
			else if(obj.ObjectType == ObjectType.Owner || obj.ObjectType == ObjectType.Provider)
			{
				// Owners and providers share the Contact layout and differ only in the record type
				// byte (9 or 8).
				Contact contact = (Contact)obj;
				msg = new Message(MessageConstants.PUT_NEXT_OBJECT, false, 435);
				msg.AppendByte(GetRecordType(contact.ObjectType));
				msg.AppendString(contact.LinkedSystemUid); 
				msg.AppendString(contact.Name.PadRight(60, ' '));
				msg.AppendString(contact.Address1.PadRight(100, ' '));
				msg.AppendString(contact.Address2.PadRight(100, ' '));
				msg.AppendString(contact.Phone.PadRight(20, ' '));
				msg.AppendString(contact.Fax.PadRight(20, ' '));
				msg.AppendString(contact.Email.PadRight(30, ' '));
				msg.AppendString(contact.ZipCode.PadRight(10, ' '));
				msg.AppendString(contact.City.PadRight(30, ' '));
				msg.AppendString(contact.Web.PadRight(60, ' '));
			}
			else
			{
				// Any other type is treated as a BaseItem with only a uid and a name. An object
				// that is not a BaseItem makes this cast throw InvalidCastException.
				BaseItem item = (BaseItem)obj;
				msg = new Message(MessageConstants.PUT_NEXT_OBJECT, false, 55);
				msg.AppendByte(GetRecordType(item.ObjectType));
				msg.AppendString(item.LinkedSystemUid.PadRight(Constants.KEY_LENGTH, ' ')); 
				msg.AppendString(item.Name.PadRight(Constants.BASE_ITEM_NAME_LENGTH, ' '));
			}
			return msg;
		}

		private byte GetRecordType(ObjectType type)
		{
			// Codes 1 to 14 match UpdateSync.GetTypeFromCode entry for entry, so a record coded
			// here decodes to the same ObjectType there. Any type not listed gets 0.
			byte value = 0;
			switch(type)
			{
				case ObjectType.Country:
					value = 1;
					break;
				case ObjectType.Area:
					value = 2;
					break;
				case ObjectType.Name:
					value = 3;
					break;
				case ObjectType.TypeOfWine:
					value = 4;
					break;
				case ObjectType.Category:
					value = 5;
					break;
				case ObjectType.BottleType:
					value = 6;
					break;
				case ObjectType.Classification:
					value = 7;
					break;
				case ObjectType.Provider:
					value = 8;
					break;
				case ObjectType.Owner:
					value = 9;
					break;
				case ObjectType.Wine:
					value = 10;
					break;
				case ObjectType.PurchaseSales:
					value = 11;
					break;
				case ObjectType.Rack:
					value = 12;
					break;
				case ObjectType.RackItem:
					value = 13;
					break;
				case ObjectType.Note:
					value = 14;
					break;
			}
			return value;
		}

		public override bool HandleMessage(Message msg)
		{
			// Only a SYS_UID reply is accepted. Any other header returns false, and SyncClient
			// then stops sending this listener's remaining records.
			if(msg.Header == MessageConstants.SYS_UID)
			{
				return ProcessMessage(msg);
			}
			return false;
		}

		private bool ProcessMessage(Message m)
		{
			// The reply carries a KEY_LENGTH string that becomes the record's linked uid.
			// ResetSyncState runs before Save, so the stored record keeps the new uid with its
			// sync state reset.
			if(m_workingObject != null)
			{
				m_workingObject.SetLinkedSystemUid(m.GetString( Constants.KEY_LENGTH ));
				m_workingObject.ResetSyncState();
				m_workingObject.Save();

				return true;
			}
			else
			{
				return false;
			}
		}

		public override void Initialize()
		{
			base.Initialize ();
			
			// Rebuilding the list and rewinding the index lets the same instance run again on a
			// later connection.
			m_listHelper.Build(Client.Cellar);
			m_workingObject = null;
			m_index = 0;
		}
	}
}
