/*
 * Pulls records from the server into the local cellar and removes indexed local records the server
 * did not return. Initialize indexes every local object that already has a server uid in
 * m_speedObjectAccess. SyncClient then sends the same request repeatedly, and CreateItem decodes
 * each reply with header 22: it finds or creates the local object by uid, overwrites its fields
 * and records the uid in m_objectsReceive. Wines, contacts, base items and racks are saved at
 * once, while purchases, notes and rack items are queued on their wine's workqueues. UnInitialize
 * applies those queues, deletes indexed objects that were not received and clears both tables, so
 * Initialize must come before the messages and UnInitialize after them.
 */
using System;
using System.Collections;

namespace MibeTo.Mobile.Framework 
{
	/// <summary>
	/// Insert is an alias of Add with the same value 0, so the two names compare equal.
	/// </summary>
	public enum ActionType : byte
	{
		Add = 0,
		Remove = 1,

		// Noms utilisés par le code
		Update = 2,
		Insert = Add
	}

	
	///<summary>
	/// Recupere les fiches modifier / ajouter du serveur
	/// <code>
	/// Message en envoi :
	///  Header (22)
	///    byte			0
	///  Exemple : Recuperer toutes les fiches modifiees , param 0 = 0
	/// </code>
	///</summary>
	public class UpdateSync : ClientSocketListener
	{
		//********************************************************************/
		// Construction / Destruction
		//********************************************************************/
		#region Construction / Destruction

		internal UpdateSync(SyncClient client) : base(client) 
		{
		}

		#endregion Construction / Destruction


		/// <summary>
		/// Local objects keyed by server uid, with all record types in one table. A missing key
		/// returns null, which the Set methods treat as a new object or an absent reference.
		/// </summary>
		private Hashtable m_speedObjectAccess = new Hashtable();
		/// <summary>
		/// Uids received this session. Anything indexed but absent here is deleted in UnInitialize.
		/// </summary>
		private Hashtable m_objectsReceive = new Hashtable();

		public override Message SendMessage()
		{
			// Every call returns the same one-byte request, so SyncClient keeps asking until
			// HandleMessage returns false.
			Message msg = new Message(22, false, 1);
			msg.AppendByte((byte)0); // 0 = réception uniquement les fiches modifier
									 // 1 = réception toutes les fiches
			return msg;
		}

		public override bool HandleMessage(Message msg)
		{
			// Any header other than 22 ends the exchange by returning false.
			if(msg.Header != 22) return false;			// Frame invalide
			if(msg.Header == (byte)21) return false;			// Fin de l'echange

			return ProcessMessage(msg);
		}

		private bool ProcessMessage(Message m)
		{
			// Each accepted record returns true so that the next request is sent.
			CreateItem(m);
			return true;
		}

		private void CreateItem(object msg)
		{
			Message m = (Message)msg;
			// The first payload byte is the record type code; the uid and the fields follow it.
			byte type = m.GetByte();

			ObjectType objType = GetTypeFromCode(type);

			// Codes 1 to 7 are the simple named lists, Country through Classification. Code 0 and
			// codes above 14 map to Unknow and match no branch, so those records are ignored.
			if(type > 0 && type < 8)
			{
				SetBaseItem(m, objType);
			}
			else 
			if((objType == ObjectType.Owner) || (objType == ObjectType.Provider))
			{
				SetContact(m, objType);
			}
			else
			if(objType == ObjectType.Wine)
			{
				SetWine(m, objType);
			}
			else
			if(objType == ObjectType.Rack)
			{
				SetRack(m, objType);
			}
			else
			if(objType == ObjectType.RackItem)
			{
				SetRackItem(m);
			}
			else
			if(objType == ObjectType.PurchaseSales)
			{
				SetPurchase(m);
			}
			else
			if(objType == ObjectType.Note)
			{
				SetNote(m);
			}
		}

		private void SetNote(Message m)
		{
			// LocalUid(4)
			// WineSystemUid(4)
			// CreationTime(10)
			// LastUpdate(10)
			// Name(30)
			// TastingWith(200)
			// Comment(200)
			// VisualNote(1)
			// VisualComment(200)
			// OlfactiveNote(1)
			// OlfactiveComment(200)
			// GustatoryNote(1)
			// GustatoryComment(200)
			// GustatoryComment2(200)
			// FollowingDay+Observations(100)
			// Pai(1)
			// Components(200)
			// Carafage(1)
			// VisualIntensity(1)
			// VisualColor(1)
			// OlfactiveIntensity(1)
			// Matter(1)
			// Harmonize(1)
			// Aromatic(1)
			// FinalAromatic(1)
			// Dominant(1)
			// Skeleton(1)
			// Complexity(1)
			// OlfDominant(1)

			// object size 1600 bytes

			string noteID = m.GetString(Constants.KEY_LENGTH);
			// The wine must already be indexed, either by Initialize or by an earlier record in
			// this session. Otherwise the note is dropped before its fields are read.
			string wineID = m.GetString(Constants.KEY_LENGTH);

			Wine wine = (Wine)m_speedObjectAccess[wineID];
			if(wine == null)
			{
				// must never occured
				return;
			}
			Note item = (Note)m_speedObjectAccess[noteID];
			if(item == null)
			{
				item = (Note)Client.Cellar.CreateItem(ObjectType.Note);
				item.SetLinkedSystemUid(noteID);
				AddSpeedObject(item);
			}
			// Creation and update times are read only to move past them.
			m.GetString(10);
			m.GetString(10);
			item.Name = m.GetString(30);
			item.TastingWith = m.GetString(200);
			item.Comment = m.GetString(200);
			item.VisualNote = m.GetByte();
			item.VisualComment = m.GetString(200);
			item.OlfactiveNote = m.GetByte();
			item.OlfactiveComment = m.GetString(200);
			item.GustatoryNote = m.GetByte();
			item.GustatoryComment = m.GetString(200);
			item.GustatoryComment2 = m.GetString(200);
			item.FollowingDay = m.GetString(100);
			item.Pai = m.GetByte();
			item.Components = m.GetString(200);
			item.Carafage = (CarafageType)m.GetByte();
			item.VisualIntensity = (VisualIntensityType)m.GetByte();
			item.VisualColor = (VisualColorType)m.GetByte();
			item.OlfactiveIntensity = (OlfactiveIntensityType)m.GetByte();
			item.Matter = (MatterType)m.GetByte();
			item.Harmonize = (HarmonizeType)m.GetByte();
			item.Aromatic = (AromaticType)m.GetByte();
			item.FinalAromatic = (AromaticType)m.GetByte();
			item.Dominant = (DominantType)m.GetByte();
			item.Skeleton = (SkeletonType)m.GetByte();
			item.Complexity = (ComplexityType)m.GetByte();
			item.OlfDominant = (OlfDominantType)m.GetByte();

			// The note is not saved here; it joins the wine when UnInitialize applies the note
			// workqueue.
			wine.NoteWorkqueue.Set(WorkqueueItemType.Add, item);
			AddReceive(item);
		}

		private void SetPurchase(Message m)
		{
			// LocalUid(4)
			// WineSystemUid(4)
			// ProviderSystemUid(4)
			// Date(10)
			// Price(8)
			// ConsumeBottle(1)
			// PurchaseBottle(1)
			// Comment(255)
			string purchaseId = m.GetString(Constants.KEY_LENGTH);
			string wineId = m.GetString(Constants.KEY_LENGTH);

			Wine currentWine = (Wine)m_speedObjectAccess[wineId];
			if(currentWine == null)
			{
				// must never occured
				return;
			}

			// An existing purchase is updated in place. A new one gets the received uid before
			// indexing, because AddSpeedObject keys on that uid.
			PurchaseSales item = (PurchaseSales)m_speedObjectAccess[purchaseId];
			if(item == null)
			{
				item = (PurchaseSales)Client.Cellar.CreateItem(ObjectType.PurchaseSales);
				item.SetLinkedSystemUid(purchaseId);
				AddSpeedObject(item);
			}
			// A provider uid missing from the index leaves Provider null.
			item.Provider = (Provider)m_speedObjectAccess[m.GetString(Constants.KEY_LENGTH)];
			item.Date = DateTimeUtility.Get(m.GetString(10));
			item.Price = m.GetFloat();
			item.ConsumeBottles = m.GetByte();
			item.PurchaseBottles = m.GetByte();
			item.Comment = m.GetString(255);

			// Like notes, purchases reach the wine only when UnInitialize applies the workqueue.
			currentWine.PurchaseWorkqueue.Set(WorkqueueItemType.Add, item);
			AddReceive(item);
		}

		private void SetWine(Message m, ObjectType type)
		{
			// LocalUid(4)
			// Reference (10)
			// Name(60)
			// Comment(200)
			// CreateTime(10)
			// UpdateTime(10)
			// BuyPrice(8)
			// EvaluatePrice(8)
			// ConsumeMin(2)
			// ConsumeMax(2)
			// BestMin(2)
			// BestMax(2)
			// GeneralNote(1)
			// Year(2)
			// Temperature(1)
			// Food(1)
			// Color(1)
			// AppelationID(4)
			// CountryID(4)
			// CepageID(4)
			// AreaID(4)
			// BottleTypeID(4)
			// ClassificationID(4)
			// OwnerID(4)
			// UbicationID(4)
			// CategoryID(4)
			// Degree(8)
			// ManualManagement(1)
			// Bottles(2)
			string wineId = m.GetString(Constants.KEY_LENGTH);

			// A new wine is created in the cellar and indexed at once, so purchases, notes and
			// rack items later in the same session can find it.
			Wine wine = (Wine)m_speedObjectAccess[wineId];
			if(wine == null)
			{
				wine = (Wine)Client.Cellar.CreateItem(type);
				wine.SetLinkedSystemUid(wineId);
				AddSpeedObject(wine);
			}

			wine.Reference = m.GetString(10);
			wine.Name = m.GetString(60);
			wine.Comment = m.GetString(200);
			// CreateTime and UpdateTime are skipped.
			m.GetString(10);
			m.GetString(10);

			wine.BuyPrice = m.GetFloat();
			wine.EvaluatePrice = m.GetFloat();
			wine.ConsumeMin = m.GetShort();
			wine.ConsumeMax = m.GetShort();
			wine.BestMin = m.GetShort();
			wine.BestMax = m.GetShort();
			wine.GeneralNote = m.GetByte();
			wine.Year = m.GetShort();
			wine.Temperature = m.GetByte();
			wine.Food = (FoodType)m.GetByte();
			wine.WineColor = (ColorType)m.GetByte();

			// Each reference is looked up by uid, so the appellation, country and other lists must
			// be indexed or already received before the wine arrives. An unknown uid sets the
			// property to null.
			wine.Appellation = (Name)m_speedObjectAccess[m.GetString(Constants.KEY_LENGTH)];
			wine.Country = (Country)m_speedObjectAccess[m.GetString(Constants.KEY_LENGTH)];
			wine.Cepage = (TypeOfWine)m_speedObjectAccess[m.GetString(Constants.KEY_LENGTH)];
			wine.Area = (Area)m_speedObjectAccess[m.GetString(Constants.KEY_LENGTH)];
			wine.BottleType = (BottleType)m_speedObjectAccess[m.GetString(Constants.KEY_LENGTH)];
			wine.Classification = (Classification)m_speedObjectAccess[m.GetString(Constants.KEY_LENGTH)];
			wine.Owner = (Owner)m_speedObjectAccess[m.GetString(Constants.KEY_LENGTH)];
			// Read only to keep the later fields aligned.
			m.GetString(Constants.KEY_LENGTH); // UbicationID

			wine.Category = (Category)m_speedObjectAccess[m.GetString(Constants.KEY_LENGTH)];
			wine.Degree = m.GetFloat();
			wine.ManualManagement = m.GetBool();
			wine.Bottles = m.GetShort();

			wine.Save();
			AddReceive(wine);
		}

		private void SetBaseItem(Message m, ObjectType type)
		{
			string itemId = m.GetString(Constants.KEY_LENGTH);

			BaseItem item = (BaseItem)m_speedObjectAccess[itemId];
			if(item == null)
			{
				item = (BaseItem)Client.Cellar.CreateItem(type);
				item.SetLinkedSystemUid(itemId);
				AddSpeedObject(item);
			}
			// The name is read at BASE_ITEM_NAME_LENGTH, the same width PartialSync pads to.
			item.Name = m.GetString(Constants.BASE_ITEM_NAME_LENGTH);
			item.Save();
			AddReceive(item);
		}

		private void SetRackItem(Message m)
		{
			// LocalUId(4)
			// RackID(4)
			// WineID(4)
			// Column(1)
			// Row(1)

			string itemId = m.GetString(Constants.KEY_LENGTH);
			string rackId = m.GetString(Constants.KEY_LENGTH);
			string wineId = m.GetString(Constants.KEY_LENGTH);
			byte col = m.GetByte();
			byte row = m.GetByte();
			
			RackItem item = (RackItem)m_speedObjectAccess[itemId];
			Wine wine = (Wine)m_speedObjectAccess[wineId];

			// A known slot whose stored wine differs from the received one has its current bottle
			// consumed. This includes a received empty slot, whose lookup gives null. A slot that
			// was already empty or is unchanged is left alone.
			if(item != null)
			{
				if((item.Wine != wine) && (item.Wine != null))
				{
					item.Consume();
				}
			}
			else
			{
				// A new slot is created in the rack looked up by rackId, at the received row and
				// column. It is given its wine and uid and saved before it is indexed.
				RackBuilder builder = new RackBuilder((Rack)m_speedObjectAccess[rackId]);
				item = builder.CreateRackItem(row, col);
				item.Wine = wine;
				item.SetLinkedSystemUid(itemId);
				item.Save();
				AddSpeedObject(item);
			}
			// Only a slot that holds a wine is queued. An empty slot counts as received but is
			// attached to no wine.
			if(wine != null)
			{
				wine.RackItemWorkqueue.Set(WorkqueueItemType.Add, item);
			}
			AddReceive(item);
		}

		private void SetRack(Message m, ObjectType type)
		{
			// itemId(4)
			// byte Columns
			// byte Rows
			// byte HSpace
			// byte VSpace
			// byte RackType 
			// byte NamingType
			// name(50)
			string itemId = m.GetString(Constants.KEY_LENGTH);
			RackBuilder builder;
			// An existing rack is reconfigured through a builder. A new one is created in the
			// cellar and indexed before its settings are applied.
			Rack rack = (Rack)m_speedObjectAccess[itemId];
			if(rack == null)
			{
				builder = new RackBuilder(Client.Cellar);
				builder.Rack.SetLinkedSystemUid(itemId);
				AddSpeedObject(builder.Rack);
			}
			else
			{
				builder = new RackBuilder(rack);
			}
			// Each builder call reads the next bytes in wire order, so reordering these calls
			// shifts every later field.
			builder.SetColumnsSize(m.GetByte()); // cols
			builder.SetRowsSize(m.GetByte()); // rows
			builder.SetSpace(m.GetByte(), m.GetByte()); // hspace, vspace
			builder.SetRackType((RackType)m.GetByte());
			builder.SetNamingType((RackNamingType)m.GetByte());
			builder.SetRackName(m.GetString(50));

			// Saving through the builder stores the rack with its new layout.
			builder.Save();
			AddReceive(builder.Rack);
		}

		private void SetContact(Message m, ObjectType type)
		{
			// recordId(4)
			// Name(60)
			// Address1(100)
			// Address2(100)
			// Phone(20)
			// Fax(20)
			// EMail(30)
			// ZipCode(10)
			// City(30)
			// Web(60)

			string contactId = m.GetString(Constants.KEY_LENGTH);
			Contact contact = (Contact)m_speedObjectAccess[contactId];
			if(contact == null)
			{
				contact = (Contact)Client.Cellar.CreateItem(type);
				contact.SetLinkedSystemUid(contactId);
				AddSpeedObject(contact);
			}

			// Fields are read at the widths PartialSync pads to, so the same contact layout works
			// in both directions.
			contact.Name = m.GetString(60);
			contact.Address1 = m.GetString(100);
			contact.Address2 = m.GetString(100);
			contact.Phone = m.GetString(20);
			contact.Fax = m.GetString(20);
			contact.Email = m.GetString(30);
			contact.ZipCode = m.GetString(10);
			contact.City = m.GetString(30);
			contact.Web = m.GetString(60);

			contact.Save();
			AddReceive(contact);
		}

		private void AddReceive(BaseObject obj)
		{
			// Hashtable.Add throws ArgumentException if the same uid arrives twice in one session.
			// SyncClient catches it and reports it through its Error event.
			m_objectsReceive.Add(obj.LinkedSystemUid, obj);
		}

		private void AddSpeedObject(BaseObject obj)
		{
			// A duplicate uid raises ArgumentOutOfRangeException here. AddWines and AddCollection
			// call Hashtable.Add directly and would raise ArgumentException instead.
			if(m_speedObjectAccess.ContainsKey(obj.LinkedSystemUid))
			{
				throw new System.ArgumentOutOfRangeException("BaseObject");
			}
			m_speedObjectAccess.Add(obj.LinkedSystemUid, obj);
		}

		private static ObjectType GetTypeFromCode(byte code)
		{
			// The inverse of PartialSync.GetRecordType; any code not listed stays Unknow.
			ObjectType type = ObjectType.Unknow;
			switch(code)
			{
				case 0x01:
					type = ObjectType.Country;
					break;
				case 0x02:
					type = ObjectType.Area;
					break;
				case 0x03:
					type = ObjectType.Name;
					break;
				case 0x04:
					type = ObjectType.TypeOfWine;
					break;
				case 0x05:
					type = ObjectType.Category;
					break;
				case 0x06:
					type = ObjectType.BottleType;
					break;
				case 0x07:
					type = ObjectType.Classification;
					break;
				case 0x08:
					type = ObjectType.Provider;
					break;
				case 0x09:
					type = ObjectType.Owner;
					break;
				case 0x0A:
					type = ObjectType.Wine;
					break;
				case 0x0B:
					type = ObjectType.PurchaseSales;
					break;
				case 0x0C:
					type = ObjectType.Rack;
					break;
				case 0x0D:
					type = ObjectType.RackItem;
					break;
				case 0x0E:
					type = ObjectType.Note;
					break;
			}
			return type;
		}

		public override void Initialize ()
		{
			// The index is rebuilt from the cellar each session. Objects whose uid is EMPTY_UID
			// are left out, so they are neither matched nor deleted.
			m_speedObjectAccess.Clear();
			AddCollection(ObjectType.Area, Client.Cellar);
			AddCollection(ObjectType.BottleType, Client.Cellar);
			AddCollection(ObjectType.Category, Client.Cellar);
			AddCollection(ObjectType.Classification, Client.Cellar);
			AddCollection(ObjectType.Country, Client.Cellar);
			AddCollection(ObjectType.Name, Client.Cellar);
			AddCollection(ObjectType.Owner, Client.Cellar);
			AddCollection(ObjectType.Provider, Client.Cellar);
			AddCollection(ObjectType.TypeOfWine, Client.Cellar);
			// Wines are indexed together with their purchases and notes, and racks with their
			// occupied slots, each under its server uid.
			AddWines(Client.Cellar);
			AddRacks(Client.Cellar);
		}

		private void AddRacks(Cellar cellar)
		{
			// Rack collection
			ObjectCollection list = cellar.GetCollection((ushort)ObjectType.Rack);
			// Rack objects
			for(int i=0;i<list.Count;i++)
			{
				Rack rack = (Rack)list[i];
				if(rack.LinkedSystemUid != Constants.EMPTY_UID)
				{
					AddSpeedObject(rack);
				}
				// Every row and column is scanned; a null slot or one without a server uid is
				// skipped.
				for(byte r=0;r<rack.Rows;r++)
				{
					for(byte c=0;c<rack.Columns;c++)
					{
						RackItem item = rack.Get(c,r);
						if((item != null) && (item.LinkedSystemUid != Constants.EMPTY_UID))
						{
							AddSpeedObject(item);
						}
					}
				}
			}
			list = null;
		}

		private void AddWines(Cellar cellar)
		{
			// Wine collection
			ObjectCollection list = cellar.GetCollection((ushort)ObjectType.Wine);

			// Wines
			for(int i=0;i<list.Count;i++)
			{
				Wine wine = (Wine)list[i];
				if(wine.LinkedSystemUid != Constants.EMPTY_UID)
				{
					m_speedObjectAccess.Add(wine.LinkedSystemUid, wine);
				}
				for(int k=0;k<wine.Purchases.Count;k++)
				{
					if(wine.Purchases[k].LinkedSystemUid != Constants.EMPTY_UID)
					{
						m_speedObjectAccess.Add(wine.Purchases[k].LinkedSystemUid, wine.Purchases[k]);
					}
				}
				for(int k=0;k<wine.Notes.Count;k++)
				{
					if(wine.Notes[k].LinkedSystemUid != Constants.EMPTY_UID)
					{
						m_speedObjectAccess.Add(wine.Notes[k].LinkedSystemUid, wine.Notes[k]);
					}
				}
			}
			list = null;
		}

		private void AddCollection(ObjectType type, Cellar cellar)
		{
			ObjectCollection list = cellar.GetCollection((UInt16)type);

			for(int i=0;i<list.Count;i++)
			{
				if(list[i].LinkedSystemUid != Constants.EMPTY_UID)
				{
					m_speedObjectAccess.Add(list[i].LinkedSystemUid, list[i]);
				}
			}
			list = null;
		}

		public override void UnInitialize()
		{
			base.UnInitialize ();
			
			// Deletions are collected first and carried out after the workqueues are applied, so
			// received purchases, notes and rack items are attached before anything is removed.
			// For example, with uids A, B and C indexed and only A and C received, B goes into
			// deleteList.
			ArrayList deleteList = new ArrayList();
			IDictionaryEnumerator enumerator = m_speedObjectAccess.GetEnumerator();
			while(enumerator.MoveNext())
			{
				if(enumerator.Value is BaseObject)
				{
					BaseObject obj = (BaseObject) enumerator.Value;
					if(!m_objectsReceive.ContainsKey(obj.LinkedSystemUid))
					{
						deleteList.Add(obj);
					}
				}
			}

			enumerator = m_speedObjectAccess.GetEnumerator();
			while(enumerator.MoveNext())
			{
				if(enumerator.Value is Wine)
				{
					Wine w = (Wine)enumerator.Value;
					// Apply(false) commits the Add entries queued by SetNote, SetPurchase and
					// SetRackItem.
					w.PurchaseWorkqueue.Apply(false);
					w.NoteWorkqueue.Apply(false);
					w.RackItemWorkqueue.Apply(false);
				}
			}
			// Objects are deleted in hashtable enumeration order, so a wine can be deleted before
			// its own purchases or notes.
			while(deleteList.Count > 0)
			{
				this.DeleteObject((BaseObject)deleteList[0]);
				deleteList.RemoveAt(0);
			}


			m_speedObjectAccess.Clear();
			m_objectsReceive.Clear();
		}

		private void DeleteObject(BaseObject obj)
		{
			// Wines and racks delete themselves, while named items and contacts are marked Delete
			// and saved.
			if(obj is Wine)
			{
				((Wine)obj).Delete();
			}
			else
			if(obj is BaseItem)
			{
				obj.SetState(ObjectState.Delete);
				obj.Save();
			}
			else
			if(obj is Contact)
			{
				obj.SetState(ObjectState.Delete);
				obj.Save();
			}
			else
			if(obj is PurchaseSales)
			{
				PurchaseSales p = (PurchaseSales)obj;
				if(p.Wine == null) return;	// déjà supprimé avec son vin
				// Purchases and notes are removed through their wine's workqueue, which is applied
				// at once.
				p.Wine.PurchaseWorkqueue.Set(WorkqueueItemType.Remove, p);
				p.Wine.PurchaseWorkqueue.Apply(false);
			}
			else
			if(obj is Note)
			{
				Note n = (Note)obj;
				if(n.Wine == null) return;	// déjà supprimée avec son vin
				n.Wine.NoteWorkqueue.Set(WorkqueueItemType.Remove, n);
				n.Wine.NoteWorkqueue.Apply(false);
			}
			else
			if(obj is RackItem)
			{
				RackItem item = (RackItem)obj;
				// A slot that still holds a wine is consumed before the builder removes it from
				// its rack.
				if(item.Wine != null)
				{
					item.Consume();
				}

				RackBuilder builder = new RackBuilder(item.Parent);
					
				builder.RemoveRackItem(item.Row, item.Column);
			}
			else
			if(obj is Rack)
			{
				Rack rack = (Rack)obj;
				rack.Delete();
			}
		}
	}
}
