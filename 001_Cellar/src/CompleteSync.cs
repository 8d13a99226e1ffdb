/*
 * Rebuilds the local cellar from a full download sent by the server. Each SendMessage asks for the
 * next record, and each COMPLETE_SYNC_NEXT_OBJECT reply carries one object whose first byte is a
 * record code that selects the parser. Created objects are kept in a table keyed by server uid so
 * later records can resolve their references. A referenced object must therefore arrive before any
 * record that points at it. Purchases, notes and rack items are queued on their wine and are only
 * applied in UnInitialize.
 */
using System.Collections;

namespace MibeTo.Mobile.Framework
{
	public class CompleteSync : ClientSocketListener
	{
		/// <summary>
		/// Maps each server uid to the local object created for it. A missing uid reads back as
		/// null, so an unknown reference leaves the target field null.
		/// </summary>
		private Hashtable		m_speedObjectAccess = new Hashtable();

		internal CompleteSync(SyncClient client) : base(client)
		{
		}

		/// <summary>
		/// Every request is identical, a one-byte payload of zero; the server decides which record
		/// comes next.
		/// </summary>
		public override Message SendMessage()
		{
			Message msg = new Message(MessageConstants.COMPLETE_SYNC_NEXT_OBJECT, false, 1);
			msg.AppendByte((byte)0);
			return msg;
		}

		/// <summary>
		/// Any header other than COMPLETE_SYNC_NEXT_OBJECT ends the exchange by returning false.
		/// </summary>
		public override bool HandleMessage(Message msg)
		{
			if (msg.Header != MessageConstants.COMPLETE_SYNC_NEXT_OBJECT)
				return false;

			if (msg.Header == MessageConstants.COMPLETE_END_OF_TRANS)
				return false;

			return ProcessMessage(msg);
		}

		private bool ProcessMessage(Message m)
		{
			CreateItem(m);
			return true;
		}

		private void CreateItem(object msg)
		{
			Message m = (Message)msg;
			// Uses the same one-byte numbering that ClientPutAllObject.GetRecordType writes. A
			// code of 0 or an unlisted code maps to Unknow, matches no branch below, and the
			// record is dropped.
			byte code	= m.GetByte();
			ObjectType type = GetTypeFromCode(code);

			// Codes 1 to 7 are the simple named lookup types, all parsed with the uid-and-name
			// layout.
			if (code > 0 && code < 8)
			{
				// Create base object
				BaseItem item = (BaseItem)Client.Cellar.CreateItem(type);
				SetBaseItem(m, type, item);
			}
			else if (type == ObjectType.Owner || type == ObjectType.Provider)
			{
				// Create provider
				Contact item = (Contact)Client.Cellar.CreateItem(type);
				SetContact(m, type, item);
			}
			else if (type == ObjectType.Wine)
			{
				// Create wine object
				Wine item = (Wine)Client.Cellar.CreateItem(type);
				SetWine(m, type, item);
			}
			else if (type == ObjectType.Rack)
			{
				// Create Rack object
				RackBuilder builder = new RackBuilder(Client.Cellar);
				SetRack(m, type, builder);
			}
			else if (type == ObjectType.RackItem)
			{
				// Create rackItem object
				SetRackItem(m);
			}
			else if (type == ObjectType.PurchaseSales)
			{
				// Create purchase object
				PurchaseSales item = (PurchaseSales)Client.Cellar.CreateItem(type);
				SetPurchase(m, item);	
			}
			else if (type == ObjectType.Note)
			{
				// Create note object
				Note item = (Note)Client.Cellar.CreateItem(type);
				SetNote(m, item);	
			}
		}

		/// <summary>
		/// A note is kept only if its wine was already received; otherwise the rest of the record
		/// is left unread and the created note is not queued. Creation and update times are read
		/// and discarded.
		/// </summary>
		private void SetNote(Message m,
							 Note    item)
		{
			string apiUid = m.GetString(Constants.KEY_LENGTH);
			string objUid = m.GetString(Constants.KEY_LENGTH);

			Wine w = (Wine)m_speedObjectAccess[objUid];
			if (w != null)
			{
				// set the linked system uid
				item.SetLinkedSystemUid(apiUid);

				m.GetString(10); // createTime
				m.GetString(10); // updateTime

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
				item.Aromatic  = (AromaticType)m.GetByte();		
				item.FinalAromatic  = (AromaticType)m.GetByte();
				item.Dominant = (DominantType)m.GetByte();
				item.Skeleton = (SkeletonType)m.GetByte();
				item.Complexity  = (ComplexityType)m.GetByte();
				item.OlfDominant = (OlfDominantType)m.GetByte();

				// The note is queued for addition rather than attached at once; UnInitialize
				// applies the queue after the download.
				w.NoteWorkqueue.Set(WorkqueueItemType.Add, item);
			}
		}

		/// <summary>
		/// Follows the same rule as notes: the purchase is kept only if its wine uid resolves. The
		/// provider is looked up in the table as well and stays null if that provider was not
		/// received earlier.
		/// </summary>
		private void SetPurchase(Message m,
								 PurchaseSales item)
		{
			string apiUid = m.GetString(Constants.KEY_LENGTH);
			string objUid = m.GetString(Constants.KEY_LENGTH);

			Wine w = (Wine)m_speedObjectAccess[objUid];
			if (w != null)
			{
				item.SetLinkedSystemUid(apiUid);
				
				item.Provider = (Provider)m_speedObjectAccess[m.GetString(Constants.KEY_LENGTH)];
				item.Date = DateTimeUtility.Get(m.GetString(10));
				item.Price = m.GetFloat();
				item.ConsumeBottles = m.GetByte();
				item.PurchaseBottles = m.GetByte();
				item.Comment = m.GetString(255);

				w.PurchaseWorkqueue.Set(WorkqueueItemType.Add, item);
			}
		}

		/// <summary>
		/// Reads fields in the order ClientPutAllObject.BuildWine writes them. Names, countries,
		/// owners and the other references resolve through the table, so those records must already
		/// have arrived.
		/// </summary>
		private void SetWine(Message m,
							 ObjectType type,
							 Wine   item)
		{
			item.SetLinkedSystemUid(m.GetString(Constants.KEY_LENGTH));

			item.Reference = m.GetString(10);
			item.Name = m.GetString(60);
			item.Comment = m.GetString(200);
			// The creation and update times are skipped.
			m.GetString(10);
			m.GetString(10);
			item.BuyPrice = m.GetFloat();
			item.EvaluatePrice  = m.GetFloat();
			item.ConsumeMin  = m.GetShort();
			item.ConsumeMax  = m.GetShort();
			item.BestMin  = m.GetShort();
			item.BestMax  = m.GetShort();
			item.GeneralNote = m.GetByte();
			item.Year = m.GetShort();
			item.Temperature = m.GetByte();
			item.Food = (FoodType)m.GetByte();
			item.WineColor = (ColorType)m.GetByte();
			item.Appellation  = (Name)m_speedObjectAccess[m.GetString(Constants.KEY_LENGTH)];
			item.Country = (Country)m_speedObjectAccess[m.GetString(Constants.KEY_LENGTH)];
			item.Cepage = (TypeOfWine)m_speedObjectAccess[m.GetString(Constants.KEY_LENGTH)];
			item.Area = (Area)m_speedObjectAccess[m.GetString(Constants.KEY_LENGTH)];
			item.BottleType = (BottleType)m_speedObjectAccess[m.GetString(Constants.KEY_LENGTH)];
			item.Classification = (Classification)m_speedObjectAccess[m.GetString(Constants.KEY_LENGTH)];
			item.Owner = (Owner)m_speedObjectAccess[m.GetString(Constants.KEY_LENGTH)];
			// This key slot is read and discarded so that the category uid after it is taken from
			// the right offset.
			m.GetString(Constants.KEY_LENGTH);
			item.Category = (Category)m_speedObjectAccess[m.GetString(Constants.KEY_LENGTH)];
			item.Degree = m.GetFloat();
			item.ManualManagement = m.GetBool();
			item.Bottles = m.GetShort();

			// The wine is registered after saving; later purchases, notes and rack items find it
			// through this table entry.
			item.Save();
			AddSpeedObject(item);
		}

		private void SetBaseItem(Message m,
								ObjectType type,
								BaseItem   item)
		{
			item.SetLinkedSystemUid(m.GetString(Constants.KEY_LENGTH));
			item.Name = m.GetString(Constants.BASE_ITEM_NAME_LENGTH);
			item.Save();
			AddSpeedObject(item);
		}

		/// <summary>
		/// Field order is uid, parent rack uid, wine uid, column, row, and CreateRackItem takes the
		/// row before the column. The parent rack comes from the table, so its rack record must
		/// come first. A cell whose wine uid is not in the table, such as the empty uid, gets no
		/// wine and is not queued.
		/// </summary>
		private void SetRackItem(Message m)
		{
			// set the linked system uid
			string uid        = m.GetString(Constants.KEY_LENGTH);
			string parentUid  = m.GetString(Constants.KEY_LENGTH);
			string wineUid    = m.GetString(Constants.KEY_LENGTH);
			byte   col        = m.GetByte();
			byte   row        = m.GetByte();

			// get parent rack
			Rack rk = (Rack)m_speedObjectAccess[parentUid];

			// set rackItem object
			RackBuilder builder = new RackBuilder(rk);
			RackItem rackItem = builder.CreateRackItem(row, col);
			rackItem.Wine = (Wine)m_speedObjectAccess[wineUid];
			rackItem.SetLinkedSystemUid(uid);
			rackItem.Save();
			if (rackItem.Wine != null)
			{
				rackItem.Wine.RackItemWorkqueue.Set(WorkqueueItemType.Add, rackItem);
			}
		}

		/// <summary>
		/// Reads the column count, row count, two spacing bytes, rack type, naming type and a
		/// 50-character name, and configures the builder in that order. It then saves and registers
		/// the rack so that its rack items can find it.
		/// </summary>
		private void SetRack(Message m,
							ObjectType type,
							RackBuilder item)
		{
			item.Rack.SetLinkedSystemUid(m.GetString(Constants.KEY_LENGTH));
			item.SetColumnsSize(m.GetByte());
			item.SetRowsSize(m.GetByte());
			item.SetSpace(m.GetByte(), m.GetByte());
			item.SetRackType((RackType)m.GetByte());
			item.SetNamingType((RackNamingType)m.GetByte());
			item.SetRackName(m.GetString(50));
			item.Save();
			AddSpeedObject(item.Rack);
		}

		private void SetContact(Message m,
								ObjectType type,
								Contact   item)
		{
			item.SetLinkedSystemUid(m.GetString(Constants.KEY_LENGTH));
			item.Name = m.GetString(60);
			item.Address1 = m.GetString(100);
			item.Address2 = m.GetString(100);
			item.Phone = m.GetString(20);
			item.Fax = m.GetString(20);
			item.Email = m.GetString(30);
			item.ZipCode = m.GetString(10);
			item.City = m.GetString(30);
			item.Web = m.GetString(60);
			item.Save();
			AddSpeedObject(item);
		}

		/// <summary>
		/// Hashtable.Add throws ArgumentException if the same uid is received twice in one
		/// download.
		/// </summary>
		private void	AddSpeedObject(BaseObject obj)
		{
			m_speedObjectAccess.Add(obj.LinkedSystemUid, obj);
		}

		/// <summary>
		/// This is the inverse of ClientPutAllObject.GetRecordType; any code outside 1 to 14 gives
		/// ObjectType.Unknow.
		/// </summary>
		private static ObjectType GetTypeFromCode(byte code)
		{
			ObjectType type = ObjectType.Unknow;
			switch (code)
			{
				case 1:
					type = ObjectType.Country;
					break;
				case 2:
					type = ObjectType.Area;
					break;
				case 3:
					type = ObjectType.Name;
					break;
				case 4:
					type = ObjectType.TypeOfWine;
					break;
				case 5:
					type = ObjectType.Category;
					break;
				case 6:
					type = ObjectType.BottleType;
					break;
				case 7:
					type = ObjectType.Classification;
					break;
				case 8:
					type = ObjectType.Provider;
					break;
				case 9:
					type = ObjectType.Owner;
					break;
				case 10:
					type = ObjectType.Wine;
					break;
				case 11:
					type = ObjectType.PurchaseSales;
					break;
				case 12:
					type = ObjectType.Rack;
					break;
				case 13:
					type = ObjectType.RackItem;
					break;
				case 14:
					type = ObjectType.Note;
					break;
			}
			return type;
		}

		/// <summary>
		/// Clears objects from an earlier download, so uids resolve only to objects created in this
		/// pass.
		/// </summary>
		public override void Initialize()
		{
			m_speedObjectAccess.Clear();
		}

		/// <summary>
		/// For every wine received in this pass, applies the queued purchases, then notes, then
		/// rack items, passing false to each Apply.
		/// </summary>
		public override void UnInitialize()
		{
			base.UnInitialize ();

			IDictionaryEnumerator enumerator = m_speedObjectAccess.GetEnumerator();
			while (enumerator.MoveNext())
			{
				if (enumerator.Value is Wine)
				{
					Wine item = (Wine)enumerator.Value;
					item.PurchaseWorkqueue.Apply(false);
					item.NoteWorkqueue.Apply(false);
					item.RackItemWorkqueue.Apply(false);
				}
			}
		}
	}
}
