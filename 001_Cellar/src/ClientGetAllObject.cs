/*
 * Downloads the whole cellar from the sync server, one object per message, and merges each object
 * into the local collections. SendMessage asks for the next object, and HandleMessage takes each
 * ALL_NEXT_OBJECT reply. The reply's first byte picks the object type, the fields are then read in
 * fixed wire order, and each object is matched to a local item through its linked server uid. Rack
 * cells, purchases and touched wines are recorded as messages arrive; UnInitialize then removes
 * the rack cells the server did not send and applies the queued changes. Initialize resets this
 * state before a new sync.
 */
using System;
using System.Collections;

namespace MibeTo.Mobile.Framework {
	public class ClientGetAllObject : ClientSocketListener {

		private const byte RC_LIST = 10;

		/// <summary>
		/// Fetched on first need by the rack cell and purchase branches, and reset by Initialize.
		/// </summary>
		ObjectCollection m_wines = null;
		ObjectCollection m_racks = null;

		/// <summary>
		/// Wines whose rack or purchase work queues received changes; each wine is listed once, and
		/// its queues are applied in UnInitialize.
		/// </summary>
		ArrayList m_wineModified = new ArrayList();

		/// <summary>
		/// Holds one RackBuilder per rack touched during this sync, so rack messages and cell
		/// messages for the same rack reuse one builder.
		/// </summary>
		ArrayList m_builders = new ArrayList();
		Hashtable m_fastList = new Hashtable();
		/// <summary>
		/// Keys of the rack cells received in this sync, built as rack uid + column + "#" + row;
		/// only the keys matter and the values are null.
		/// </summary>
		Hashtable m_itemsupdated = new Hashtable();

		internal ClientGetAllObject(SyncClient client) : base(client) {
		}

		public override Message SendMessage() {
			// Request for the next object; the single 0 byte is its whole payload.
			Message msg = new Message(MessageConstants.ALL_NEXT_OBJECT, false, 1);
			msg.AppendByte(0);
			return msg;
		}

		public override bool HandleMessage(Message msg) {

			if (msg.Header != MessageConstants.ALL_NEXT_OBJECT)
				return false;

			if (msg.Header == RC_LIST)
				return false;

			return ProcessMessage(msg);
		}

		/// <summary>
		/// A non-empty message carries one object, which is merged; an empty message returns false
		/// and nothing is read.
		/// </summary>
		private bool ProcessMessage(Message m) {
			if (m.Length > 0) {
				AddUpdateBaseItem(m);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Keeps the list free of duplicates, so each wine's queues are applied once.
		/// </summary>
		private void AddWine(Wine w) {
			if (!m_wineModified.Contains(w))
				m_wineModified.Add(w);
		}

		/// <summary>
		/// Scans the wine's purchases in list order and returns the first one whose linked uid
		/// equals the server uid, or null if none does.
		/// </summary>
		private PurchaseSales GetSales(Wine w, string sysUid) {
			PurchaseSales ps = null;

			for (int i = 0; i < w.Purchases.Count; i++) {
				if (w.Purchases[i].LinkedSystemUid == sysUid) {
					ps = (PurchaseSales)w.Purchases[i];
					break;
				}
			}
			return ps;
		}

		private void AddUpdateBaseItem(Message m) {

			// The first byte selects the object type; a code outside 0x01-0x0D maps to Unknow and
			// falls to the default branch.
			byte code = m.GetByte();

			ObjectType type = GetTypeFromCode(code);

			ObjectCollection list = GetList(type);

			switch (type) {

				// objects type contact
				case ObjectType.Owner:
				case ObjectType.Provider: {
						// Looks up the item by server uid. Each branch then reads the uid field
						// once more: a new contact keeps it as its linked uid and an existing one
						// discards it, so both paths go on with the name field.
						Contact contact = (Contact)list.GetFromParentUid(m.GetString(Constants.KEY_LENGTH, false));
						if (contact == null) {
							contact = (Contact)Client.Cellar.CreateItem(type);
							contact.SetLinkedSystemUid(m.GetString(Constants.KEY_LENGTH));
						} else {
							m.GetString(Constants.KEY_LENGTH);
						}
						// Fixed-width text fields are read in wire order; each width must match
						// the sender's layout, or every later field shifts.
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
				}
					break;
				case ObjectType.RackItem: {

						if (m_racks == null)
							m_racks = Client.Cellar.GetCollection((ushort)ObjectType.Rack);
						if (m_wines == null)
							m_wines = Client.Cellar.GetCollection((ushort)ObjectType.Wine);

						// This first uid is read only to move past it.
						string systemUid = m.GetString(Constants.KEY_LENGTH);
						string rackUid = m.GetString(Constants.KEY_LENGTH);
						string wineUid = m.GetString(Constants.KEY_LENGTH);

						// Row comes before column on the wire. rack.Get takes the column first,
						// while CreateRackItem takes the row first, so keep the argument order at
						// each call.
						byte row = m.GetByte();
						byte col = m.GetByte();

						Rack rack = ((Rack)m_racks.GetFromParentUid(rackUid));

						bool rackExiste = rack != null;
						RackItem ri = null;

						// When the rack is not known locally, the cell is dropped after its fields
						// have already been read.
						if (rackExiste) {
							ri = rack.Get(col, row);

							Wine w = ((Wine)m_wines.GetFromParentUid(wineUid));

							// For an existing cell, an empty cell takes the wine, and a cell
							// holding a different wine has that bottle consumed first. In every
							// other case the cell gets whatever wine was found, null included.
							if (ri != null) {
								if (ri.IsEmpty && w != null) {
									ri.Wine = w;
								} else if (!ri.IsEmpty && w != null && ri.Wine != w) {
									ri.Consume();
									ri.Wine = w;
								} else {
									ri.Wine = w;
								}
							} else {
								// There is no cell at this position yet, so the rack's builder
								// creates it.
								RackBuilder builder = GetBuilder(rack);
								ri = builder.CreateRackItem(row, col);
								if (w != null)
									ri.Wine = w;
							}

							// The cell is saved first. Afterwards its key goes into m_itemsupdated
							// through Hashtable.Add, which throws if the same cell of the same
							// rack arrives twice in one sync.
							ri.Save();
							// An occupied cell is queued as an add on its wine, and the wine is
							// recorded so UnInitialize applies the queue.
							if (!ri.IsEmpty) {
								ri.Wine.RackItemWorkqueue.Set(WorkqueueItemType.Add, ri);
								AddWine(ri.Wine);
							}
							// ajout ...
							m_itemsupdated.Add(rack.SystemUID + ri.Column.ToString() + "#" + ri.Row.ToString(), null);
						}
					}
					break;
				case ObjectType.Rack: {
						// A rack not yet known locally gives null here, and GetBuilder then starts
						// a builder for a new rack; the linked uid read next is stored either way.
						Rack rack = (Rack)list.GetFromParentUid(m.GetString(Constants.KEY_LENGTH, false));

						RackBuilder builder = GetBuilder(rack);

						builder.Rack.SetLinkedSystemUid(m.GetString(Constants.KEY_LENGTH));// syncid casier
						// Dimensions, spacing, type, naming and name follow in this wire order,
						// and builder.Save is called only after all of them are set.
						builder.SetColumnsSize(m.GetByte()); // columns
						builder.SetRowsSize(m.GetByte()); // rows

						builder.SetSpace(m.GetByte(), m.GetByte()); // space hori & vert
						builder.SetRackType((RackType)m.GetByte());//rack type
						builder.SetNamingType((RackNamingType)m.GetByte());
						builder.SetRackName(m.GetString(50));

						builder.Save();
					}
					break;
				case ObjectType.PurchaseSales: {

						if (m_wines == null)
							m_wines = Client.Cellar.GetCollection((ushort)ObjectType.Wine);

						// The purchase's server uid comes first, then the uid of its wine.
						string synid = m.GetString(Constants.KEY_LENGTH);
						string wineuid = m.GetString(Constants.KEY_LENGTH);

						Wine w = ((Wine)m_wines.GetFromParentUid(wineuid));

						// A purchase whose wine is not present locally is not stored.
						if (w != null) {
							PurchaseSales ps = GetSales(w, synid);

							bool created = false;

							if (ps == null) {
								ps = (PurchaseSales)Client.Cellar.CreateItem(ObjectType.PurchaseSales);
								ps.SetLinkedSystemUid(synid);
								created = true;
							}
							ps.Provider = (Provider)GetObjectFromParent(m.GetString(Constants.KEY_LENGTH), ObjectType.Provider);
							// The date arrives as 10 characters, which DateTimeUtility parses.
							ps.Date = DateTimeUtility.Get(m.GetString(10));
							ps.Price = m.GetFloat();
							ps.ConsumeBottles = m.GetByte();
							ps.PurchaseBottles = m.GetByte();
							ps.Comment = m.GetString(255);
							// A new purchase is only queued on the wine and is applied in
							// UnInitialize; an existing purchase is saved at once.
							if (created) {
								w.PurchaseWorkqueue.Set(WorkqueueItemType.Add, ps);
							} else {
								ps.Save();
							}
							AddWine(w);
						}
					}
					break;
				case ObjectType.Wine: {
						// Uses the same lookup-then-reread pattern as contacts: a new wine keeps
						// the uid and an existing one discards it.
						Wine w = ((Wine)list.GetFromParentUid(m.GetString(Constants.KEY_LENGTH, false)));
						if (w == null) {
							w = (Wine)Client.Cellar.CreateItem(type);
							w.SetLinkedSystemUid(m.GetString(Constants.KEY_LENGTH));// syncid du vin
						} else {
							m.GetString(Constants.KEY_LENGTH);
						}

						w.Reference = m.GetString(10);
						w.Name = m.GetString(60);
						w.Comment = m.GetString(200);

						// unused
						m.GetString(10);
						m.GetString(10);

						// Numeric fields follow in wire order: 4-byte floats, 2-byte shorts and
						// single bytes.
						w.BuyPrice = m.GetFloat();
						w.EvaluatePrice = m.GetFloat();
						w.ConsumeMin = m.GetShort();
						w.ConsumeMax = m.GetShort();
						w.BestMin = m.GetShort();
						w.BestMax = m.GetShort();
						w.GeneralNote = m.GetByte();
						w.Year = m.GetShort();
						w.Temperature = m.GetByte();
						w.Food = (FoodType)m.GetByte();
						w.WineColor = (ColorType)m.GetByte();

						// doit etre appel dans l'ordre defini dans le .fbs du serveur
						w.Appellation = (Name)GetObjectFromParent(m.GetString(Constants.KEY_LENGTH), ObjectType.Name);
						w.Country = (Country)GetObjectFromParent(m.GetString(Constants.KEY_LENGTH), ObjectType.Country);
						w.Cepage = (TypeOfWine)GetObjectFromParent(m.GetString(Constants.KEY_LENGTH), ObjectType.TypeOfWine);
						w.Area = (Area)GetObjectFromParent(m.GetString(Constants.KEY_LENGTH), ObjectType.Area);
						w.BottleType = (BottleType)GetObjectFromParent(m.GetString(Constants.KEY_LENGTH), ObjectType.BottleType);
						w.Classification = (Classification)GetObjectFromParent(m.GetString(Constants.KEY_LENGTH), ObjectType.Classification);
						w.Owner = (Owner)GetObjectFromParent(m.GetString(Constants.KEY_LENGTH), ObjectType.Owner);

						// tierce non utilisé
						m.GetString(Constants.KEY_LENGTH);

						w.Category = (Category)GetObjectFromParent(m.GetString(Constants.KEY_LENGTH), ObjectType.Category);
						// These are the trailing fields, and w.Save runs only after every field
						// has been read.
						w.Degree = m.GetFloat();
						w.ManualManagement = m.GetBool();
						w.Bottles = m.GetShort();

						w.Save();
					}
					break;
				default: {
						// Every type without its own case uses the lookup-then-reread pattern and
						// carries only a name.
						BaseItem bi = (BaseItem)list.GetFromParentUid(m.GetString(Constants.KEY_LENGTH, false));
						if (bi == null) {
							bi = (BaseItem)Client.Cellar.CreateItem(type);
							bi.SetLinkedSystemUid(m.GetString(Constants.KEY_LENGTH)); // Systemuid serveur
						} else {
							m.GetString(Constants.KEY_LENGTH);
						}
						bi.Name = m.GetString(Constants.BASE_ITEM_NAME_LENGTH);
						bi.Save();
					}
					break;
			}
		}

		/// <summary>
		/// Resolves a server uid against the collection for the given type, and returns null when
		/// the cellar has no such collection.
		/// </summary>
		private BaseObject GetObjectFromParent(string systemUid, ObjectType type) {
			BaseObject ret = null;
			ObjectCollection list = GetList(type);
			if (list != null) {
				ret = list.GetFromParentUid(systemUid);
				list = null;
			}
			return ret;
		}

		private ObjectCollection GetList(ObjectType type) {
			return Client.Cellar.GetCollection((ushort)type);
		}

		private ObjectCollection GetListFromByte(byte code) {
			ObjectCollection list = null;
			switch (code) {
				case (byte)0x01: // pays
					list = Client.Cellar.GetCollection((ushort)ObjectType.Country);
					break;
				case (byte)0x02: // Région
					list = Client.Cellar.GetCollection((ushort)ObjectType.Area);
					break;
				case (byte)0x03: // Appelation ou nom
					list = Client.Cellar.GetCollection((ushort)ObjectType.Name);
					break;
				case (byte)0x04:  // Type de vin
					list = Client.Cellar.GetCollection((ushort)ObjectType.TypeOfWine);
					break;
				case (byte)0x05: // Categorie
					list = Client.Cellar.GetCollection((ushort)ObjectType.Category);
					break;
				case (byte)0x06: // Type de bouteille
					list = Client.Cellar.GetCollection((ushort)ObjectType.BottleType);
					break;
				case (byte)0x07: // Classification
					list = Client.Cellar.GetCollection((ushort)ObjectType.Classification);
					break;
				case (byte)0x08: // Providers
					list = Client.Cellar.GetCollection((ushort)ObjectType.Provider);
					break;
				case (byte)0x09: // Owners
					list = Client.Cellar.GetCollection((ushort)ObjectType.Owner);
					break;
				case (byte)0x0A:  // Vin
					list = Client.Cellar.GetCollection((ushort)ObjectType.Wine);
					break;
				case (byte)0x0C: // Casier
					list = Client.Cellar.GetCollection((ushort)ObjectType.Rack);
					break;
			}
			return list;
		}

		/// <summary>
		/// Maps wire codes to object types; for example, 0x0B gives PurchaseSales, and any unlisted
		/// code gives Unknow.
		/// </summary>
		private static ObjectType GetTypeFromCode(byte code) {
			ObjectType type = ObjectType.Unknow;

			switch (code) {
				case (byte)0x01:
					type = ObjectType.Country;
					break;
				case (byte)0x02:
					type = ObjectType.Area;
					break;
				case (byte)0x03:
					type = ObjectType.Name;
					break;
				case (byte)0x04:
					type = ObjectType.TypeOfWine;
					break;
				case (byte)0x05:
					type = ObjectType.Category;
					break;
				case (byte)0x06:
					type = ObjectType.BottleType;
					break;
				case (byte)0x07:
					type = ObjectType.Classification;
					break;
				case (byte)0x08:
					type = ObjectType.Provider;
					break;
				case (byte)0x09:
					type = ObjectType.Owner;
					break;
				case (byte)0x0A:
					type = ObjectType.Wine;
					break;
				case (byte)0x0B:
					type = ObjectType.PurchaseSales;
					break;
				case (byte)0x0C:
					type = ObjectType.Rack;
					break;
				case (byte)0x0D:
					type = ObjectType.RackItem;
					break;
			}
			return type;
		}
		/// <summary>
		/// retourne le builder de rack en fonction du parent, s'il n'est pas trouvé on le cré et on l'ajoute à la liste
		/// </summary>
		private RackBuilder GetBuilder(Rack rack) {
			// A rack unknown locally gets a fresh builder on the cellar; a null rack never matches
			// a stored builder, so each call with null starts a new one.
			if (rack == null) {
				RackBuilder newBuilder = new RackBuilder(Client.Cellar);
				AddBuilder(newBuilder);
				return newBuilder;
			}

			// Reuses the builder whose Rack is this rack, so rack messages and cell messages share
			// one builder.
			for (int i = 0; i < m_builders.Count; i++) {
				RackBuilder existing = (RackBuilder)m_builders[i];
				if (existing.Rack == rack) {
					return existing;
				}
			}
			RackBuilder builder = new RackBuilder(rack);
			AddBuilder(builder);
			return builder;
		}

		private void AddBuilder(RackBuilder builder) {
			if (!m_builders.Contains(builder))
				m_builders.Add(builder);
		}

		/// <summary>
		/// Called before a sync to drop the previous sync's state; the cached collections are
		/// fetched again on next use.
		/// </summary>
		public override void Initialize() {
			m_racks = null;
			m_wines = null;
			m_wineModified.Clear();
			m_builders.Clear();
			m_itemsupdated.Clear();
			m_fastList.Clear();
		}

		/// <summary>
		/// Runs after the last message. Every cell of every local rack whose key was not recorded
		/// in this sync is consumed if occupied and then removed. Each touched wine then applies
		/// its purchase and rack work queues. For example, a rack with 2 rows and 3 columns checks
		/// 6 keys.
		/// </summary>
		public override void UnInitialize() {
			base.UnInitialize();

			if (m_racks == null)
				m_racks = Client.Cellar.GetCollection((ushort)ObjectType.Rack);
			if (m_wines == null)
				m_wines = Client.Cellar.GetCollection((ushort)ObjectType.Wine);

			for (int i = 0; i < m_racks.Count; i++) {
				Rack r = (Rack)m_racks[i];
				for (byte row = 0; row < r.Rows; row++) {
					for (byte col = 0; col < r.Columns; col++) {
						// Must be built exactly like the key added for received cells, with the
						// column before "#" and the row after it.
						string hashkey = r.SystemUID + col.ToString() + "#" + row.ToString();

						if (!m_itemsupdated.ContainsKey(hashkey)) {
							RackItem ri = r.Get(col, row);
							if (ri != null) {
								if (!ri.IsEmpty)
									ri.Consume();
								RackBuilder builder = GetBuilder(r);
								builder.RemoveRackItem(row, col);
							}

						}
					}
				}
			}
			// The queues are applied only after the cleanup above has run.
			for (int i = 0; i < m_wineModified.Count; i++) {
				Wine w = (Wine)m_wineModified[i];
				w.PurchaseWorkqueue.Apply(false);
				w.RackItemWorkqueue.Apply(false);
			}

		}
	}
}
