/*
 * Holds one wine record of the cellar: plain values plus the UIDs of related objects such as
 * owner, country, area or image. Each setter that changes a value marks the object with
 * SetState(ObjectState.Update) and raises PropertyChanged with the property name. Related objects
 * are resolved through Cellar.Get on each read and fall back to an Empty instance, while
 * purchases, notes and assemblies are loaded once through Cellar.GetChilds and cached until
 * Refresh. Load and Write move the fields through a BytesManager in one fixed order and width.
 * Save and Delete carry the change on to the cuvee and to the child records.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;

namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Wine class.
	/// </summary>
	public sealed class Wine : BaseObject
	{
		#region . Properties .

		private string m_ref = string.Empty;
		private string m_name = string.Empty;
		private string m_comment = string.Empty;
		/// <summary>
		/// Both timestamps are set again by the constructor, replaced by Load, and m_update is
		/// overwritten by each Write.
		/// </summary>
		private DateTime m_created = DateTime.Now;
		private DateTime m_update = DateTime.Now;
		private float m_buyPrice = 0.0f;
		private float m_evaluatePrice = 0.0f;
		private ushort m_consumeMin = 0;
		private ushort m_consumeMax = 0;
		private ushort m_bestMin = 0;
		private ushort m_bestMax = 0;
		private byte m_note = 0;
		private ushort m_year = 0;
		private ColorType m_color = ColorType.Red;
		/// <summary>
		/// Related objects are stored only as UID strings; EMPTY_UID means none is set, and each
		/// matching property looks the object up again on every read.
		/// </summary>
		private string m_appellationUid = Constants.EMPTY_UID;
		private string m_countryUid = Constants.EMPTY_UID;
		private string m_cepageUid = Constants.EMPTY_UID;
		private string m_areaUid = Constants.EMPTY_UID;
		private string m_bottleTypeUid = Constants.EMPTY_UID;
		private string m_classificationUid = Constants.EMPTY_UID;
		private string m_ownerUid = Constants.EMPTY_UID;
		private string m_categoryUid = Constants.EMPTY_UID;
		private string m_imageUid = Constants.EMPTY_UID;
		private byte m_temperature = 0;
		private FoodType m_foodType = FoodType.None;
		private float m_degree = 0.0f;
		/// <summary>
		/// Rack items start as an empty collection, while the purchase, note and assembly
		/// collections below stay null until first read; null means not loaded yet.
		/// </summary>
		private RackItemCollection m_rackItems = new RackItemCollection();
		/// <summary>
		/// The workqueues are created on first access by their properties and are never rebuilt
		/// afterwards.
		/// </summary>
		private RackItemWorkqueue m_rackItemsQueue = null;
		private ObjectCollection m_purchases = null;
		private PurchaseWorkqueue m_purchaseItemsQueue = null;
		private ObjectCollection m_notes = null;
		private NoteWorkqueue m_noteItemsQueue = null;
		/// <summary>
		/// When true, Bottles is the stock count used by Grid_Bottles and Grid_TotalEvaluatePrice;
		/// when false, the number of RackItems is used instead.
		/// </summary>
		private bool m_manualManagement = false;
		private ushort m_bottles = 0;
		private ObjectCollection m_assemblies = null; // Assembly
		private AssemblyWorkqueue m_assemblyItemsQueue = null;
		/// <summary>
		/// Three reserve bytes, each 1, that Write appends after the bottle count.
		/// </summary>
		private byte reserveForUse2 = 1;
		private byte reserveForUse3 = 1;
		private byte reserveForUse4 = 1;
		/// <summary>
		/// Stays null until SetCuvee supplies one or InternalCuvee creates a new one.
		/// </summary>
		private Cuvee m_cuvee = null;

		#endregion

		/// <summary>
		/// Internal, so wines are created only inside this assembly; a wine filled by Load gets its
		/// timestamps replaced by the stored ones.
		/// </summary>
		internal Wine()
		{
			m_created = DateTime.Now;
			m_update = DateTime.Now;
		}

		#region . Events .

		private PropertyChangedEventHandler m_propertyChange;
		/// <summary>
		/// The add and remove accessors are Synchronized, so they lock on this instance while the
		/// handler list is changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				m_propertyChange += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				m_propertyChange -= value;
			}
		}

		internal void FirePropertyChange(string propertyName)
		{
			// With no subscriber nothing is raised; the name passed is the public property name,
			// such as "Bottles".
			if (m_propertyChange != null)
				m_propertyChange(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion


		#region . IObject .

		public bool ManualManagement
		{
			get
			{
				return m_manualManagement;
			}
			set
			{
				// As in the other scalar setters, assigning the current value changes nothing: the
				// state stays as it was and no event is raised.
				if (m_manualManagement != value)
				{
					m_manualManagement = value;
					SetState(ObjectState.Update);
					FirePropertyChange("ManualManagement");
				}
			}
		}

		public string WineColorString
		{
			get
			{
				return WineColor.ToString();
			}
		}


		public RackItemWorkqueue RackItemWorkqueue
		{
			get
			{
				// Built on first use with this wine as its owner, then reused.
				if (m_rackItemsQueue == null)
					m_rackItemsQueue = new RackItemWorkqueue(this);
				return m_rackItemsQueue;
			}
		}

		public PurchaseWorkqueue PurchaseWorkqueue
		{
			get
			{
				if (m_purchaseItemsQueue == null)
					m_purchaseItemsQueue = new PurchaseWorkqueue(this);
				return m_purchaseItemsQueue;
			}
		}

		public NoteWorkqueue NoteWorkqueue
		{
			get
			{
				if (m_noteItemsQueue == null)
					m_noteItemsQueue = new NoteWorkqueue(this);
				return m_noteItemsQueue;
			}
		}

		public ushort Bottles
		{
			get
			{
				return m_bottles;
			}
			set
			{
				if (m_bottles != value)
				{
					m_bottles = value;
					SetState(ObjectState.Update);
					FirePropertyChange("Bottles");
				}
			}
		}

		public string Reference
		{
			get
			{
				return m_ref;
			}
			set
			{
				// The raw value is compared before Utils.EnsureString runs, and the width 10
				// matches the width Load reads and Write pads to.
				if (m_ref != value)
				{
					m_ref = Utils.EnsureString(value, 10);
					SetState(ObjectState.Update);
					FirePropertyChange("Reference");
				}

			}
		}

		public RackItemCollection RackItems
		{
			get
			{
				return m_rackItems;
			}
		}

		public ObjectCollection Purchases
		{
			get
			{
				// First read loads the PurchaseSales children from the cellar, uses an empty
				// collection when none come back, and sorts with PurchaseSalesComparer; later
				// reads return the cached list until Refresh drops it.
				if (m_purchases == null)
				{
					m_purchases = Cellar.GetChilds(this, ObjectType.PurchaseSales);
					if (m_purchases == null) m_purchases = new ObjectCollection((ushort)ObjectType.Purchase);
					m_purchases.Sort(new PurchaseSalesComparer());
				}
				return m_purchases;
			}
		}

		public bool HasImage()
		{
			// Checks only the stored UID, not whether the image exists; the Image getter clears
			// the UID when the lookup fails.
			return (m_imageUid != Constants.EMPTY_UID);
		}

		public FoodType Food
		{
			get
			{
				return m_foodType;
			}
			set
			{
				if (m_foodType != value)
				{
					m_foodType = value;
					SetState(ObjectState.Update);
					FirePropertyChange("Food");
				}
			}
		}

		public Owner Owner
		{
			get
			{
				// The getter never returns null: an empty UID or a failed lookup both yield
				// Owner.Empty, so callers such as Grid_Owner can use Name directly.
				if (m_ownerUid == Constants.EMPTY_UID) return Owner.Empty;
				Owner o = (Owner)Cellar.Get((ushort)ObjectType.Owner, m_ownerUid);
				if (o == null) o = Owner.Empty;
				return o;
			}
			set
			{
				// Assigning null clears the link by storing EMPTY_UID; any other value stores its
				// SystemUID, and only a real change raises the event.
				if (value == null)
				{
					if (m_ownerUid != Constants.EMPTY_UID)
					{
						m_ownerUid = Constants.EMPTY_UID;
						SetState(ObjectState.Update);
						FirePropertyChange("Owner");
					}
				}
				else
				{
					if (m_ownerUid != value.SystemUID)
					{
						m_ownerUid = value.SystemUID;
						SetState(ObjectState.Update);
						FirePropertyChange("Owner");
					}
				}
			}
		}

		public Category Category
		{
			get
			{
				// Same UID pattern as Owner, resolved as ObjectType.Category with Category.Empty
				// as fallback.
				if (m_categoryUid == Constants.EMPTY_UID) return Category.Empty;
				Category c = (Category)Cellar.Get((ushort)ObjectType.Category, m_categoryUid);
				if (c == null) c = Category.Empty;
				return c;
			}
			set
			{
				if (value == null)
				{
					if (m_categoryUid != Constants.EMPTY_UID)
					{
						m_categoryUid = Constants.EMPTY_UID;
						SetState(ObjectState.Update);
						FirePropertyChange("Category");
					}
				}
				else
				{
					if (m_categoryUid != value.SystemUID)
					{
						m_categoryUid = value.SystemUID;
						SetState(ObjectState.Update);
						FirePropertyChange("Category");
					}
				}
			}
		}

		public Area Area
		{
			get
			{
				// Same UID pattern, resolved as ObjectType.Area.
				if (m_areaUid == Constants.EMPTY_UID) return Area.Empty;
				Area c = (Area)Cellar.Get((ushort)ObjectType.Area, m_areaUid);
				if (c == null) c = Area.Empty;
				return c;
			}
			set
			{
				if (value == null)
				{
					if (m_areaUid != Constants.EMPTY_UID)
					{
						m_areaUid = Constants.EMPTY_UID;
						SetState(ObjectState.Update);
						FirePropertyChange("Area");
					}
				}
				else
				{
					if (m_areaUid != value.SystemUID)
					{
						m_areaUid = value.SystemUID;
						SetState(ObjectState.Update);
						FirePropertyChange("Area");
					}
				}
			}
		}

		public ColorType WineColor
		{
			get
			{
				return m_color;
			}
			set
			{
				if (m_color != value)
				{
					m_color = value;
					SetState(ObjectState.Update);
					FirePropertyChange("WineColor");
				}
			}
		}
		
		public Classification Classification
		{
			get
			{
				// Same UID pattern, resolved as ObjectType.Classification.
				if (m_classificationUid == Constants.EMPTY_UID) return Classification.Empty;
				Classification c = (Classification)Cellar.Get((ushort)ObjectType.Classification, m_classificationUid);
				if (c == null) c = Classification.Empty;
				return c;
			}
			set
			{
				if (value == null)
				{
					if (m_classificationUid != Constants.EMPTY_UID)
					{
						m_classificationUid = Constants.EMPTY_UID;
						SetState(ObjectState.Update);
						FirePropertyChange("Classification");
					}
				}
				else
				{
					if (m_classificationUid != value.SystemUID)
					{
						m_classificationUid = value.SystemUID;
						SetState(ObjectState.Update);
						FirePropertyChange("Classification");
					}
				}
			}
		}

		public BottleType BottleType
		{
			get
			{
				// Resolved as ObjectType.BottleType; BottleType.Empty stands in when none is
				// found.
				if (m_bottleTypeUid == Constants.EMPTY_UID) return BottleType.Empty;
				BottleType bt = (BottleType)Cellar.Get((ushort)ObjectType.BottleType, m_bottleTypeUid);
				if (bt == null) bt = BottleType.Empty;
				return bt;
			}
			set
			{
				if (value == null)
				{
					if (m_bottleTypeUid != Constants.EMPTY_UID)
					{
						m_bottleTypeUid = Constants.EMPTY_UID;
						SetState(ObjectState.Update);
						FirePropertyChange("BottleType");
					}
				}
				else
				{
					if (m_bottleTypeUid != value.SystemUID)
					{
						m_bottleTypeUid = value.SystemUID;
						SetState(ObjectState.Update);
						FirePropertyChange("BottleType");
					}
				}
				SetState(ObjectState.Update);
			}
		}

		public TypeOfWine Cepage
		{
			get
			{
				// The cepage UID resolves as ObjectType.TypeOfWine; Grid_Cepage falls back to this
				// when the wine has no assemblies.
				if (m_cepageUid == Constants.EMPTY_UID) return TypeOfWine.Empty;
				TypeOfWine to = (TypeOfWine)Cellar.Get((ushort)ObjectType.TypeOfWine, m_cepageUid);
				if (to == null) to = TypeOfWine.Empty;
				return to;
			}
			set
			{
				if (value == null)
				{
					if (m_cepageUid != Constants.EMPTY_UID)
					{
						m_cepageUid = Constants.EMPTY_UID;
						SetState(ObjectState.Update);
						FirePropertyChange("Cepage");
					}
				}
				else
				{
					if (m_cepageUid != value.SystemUID)
					{
						m_cepageUid = value.SystemUID;
						SetState(ObjectState.Update);
						FirePropertyChange("Cepage");
					}
				}
				SetState(ObjectState.Update);
			}
		}

		public Name Appellation
		{
			get
			{
				// The appellation is a Name object, so the type is written in full here to keep it
				// apart from the string property Name of this class.
				if (m_appellationUid == Constants.EMPTY_UID) return MibeTo.Mobile.Framework.Name.Empty;
				Name n = (Name)Cellar.Get((ushort)ObjectType.Name, m_appellationUid);
				if (n == null) n = MibeTo.Mobile.Framework.Name.Empty;
				return n;
			}
			set
			{
				if (value == null)
				{
					if (m_appellationUid != Constants.EMPTY_UID)
					{
						m_appellationUid = Constants.EMPTY_UID;
						SetState(ObjectState.Update);
						FirePropertyChange("Appellation");
					}
				}
				else
				{
					if (m_appellationUid != value.SystemUID)
					{
						m_appellationUid = value.SystemUID;
						SetState(ObjectState.Update);
						FirePropertyChange("Appellation");
					}
				}
				SetState(ObjectState.Update);
			}
		}

		public Country Country
		{
			get
			{
				// Resolved as ObjectType.Country with Country.Empty as fallback.
				if (m_countryUid == Constants.EMPTY_UID) return Country.Empty;
				Country co = (Country)Cellar.Get((ushort)ObjectType.Country, m_countryUid);
				if (co == null) co = Country.Empty;
				return co;
			}
			set
			{
				if (value == null)
				{
					if (m_countryUid != Constants.EMPTY_UID)
					{
						m_countryUid = Constants.EMPTY_UID;
						SetState(ObjectState.Update);
						FirePropertyChange("Country");
					}
				}
				else
				{
					if (m_countryUid != value.SystemUID)
					{
						m_countryUid = value.SystemUID;
						SetState(ObjectState.Update);
						FirePropertyChange("Country");
					}
				}
				SetState(ObjectState.Update);
			}
		}
		
		public string Name
		{
			get
			{
				return m_name;
			}
			set
			{
				if (m_name != value)
				{
					// Width 60, the same width Load reads and Write pads the name to.
					m_name = Utils.EnsureString(value, 60);
					SetState(ObjectState.Update);
					FirePropertyChange("Name");
				}
			}
		}
		
		public string Comment
		{
			get
			{
				return m_comment;
			}
			set
			{
				if (m_comment != value)
				{
					// Width 200, the same width used for the comment in Load and Write.
					m_comment = Utils.EnsureString(value, 200);
					SetState(ObjectState.Update);
					FirePropertyChange("Comment");
				}
			}
		}
		
		/// <summary>
		/// Read-only; it comes from the constructor or from the stored record in Load.
		/// </summary>
		public DateTime CreateTime
		{
			get
			{
				return m_created;
			}
		}

		public byte Temperature
		{
			get
			{
				return m_temperature;
			}
			set
			{
				if (m_temperature != value)
				{
					m_temperature = value;
					SetState(ObjectState.Update);
					FirePropertyChange("Temperature");
				}
			}
		}

		public DateTime UpdateTime
		{
			// Read-only; Write sets it to the current time just before the record is written.
			get
			{
				return m_update;
			}
		}

		public ushort Year
		{
			get
			{
				return m_year;
			}
			set
			{
				if (m_year != value)
				{
					m_year = value;
					SetState(ObjectState.Update);
					FirePropertyChange("Year");
				}
			}
		}
		
		public byte GeneralNote
		{
			get
			{
				return m_note;
			}
			set
			{
				if (m_note != value)
				{
					m_note = value;
					SetState(ObjectState.Update);
					FirePropertyChange("GeneralNote");
				}
			}
		}
		
		public float BuyPrice
		{
			get
			{
				return m_buyPrice;
			}
			set
			{
				if (m_buyPrice != value)
				{
					m_buyPrice = value;
					SetState(ObjectState.Update);
					FirePropertyChange("BuyPrice");
				}
			}
		}

		public float EvaluatePrice
		{
			get
			{
				return m_evaluatePrice;
			}
			set
			{
				if (m_evaluatePrice != value)
				{
					m_evaluatePrice = value;
					SetState(ObjectState.Update);
					FirePropertyChange("EvaluatePrice");
				}
			}
		}
		
		public float Degree
		{
			get
			{
				return m_degree;
			}
			set
			{
				if (m_degree != value)
				{
					m_degree = value;
					SetState(ObjectState.Update);
					FirePropertyChange("Degree");
				}
			}
		}

        /// <summary>
        /// The four ConsumeMin, ConsumeMax, BestMin and BestMax values are stored as unsigned
        /// 16-bit numbers and written in this order after the two prices.
        /// </summary>
        public ushort ConsumeMin
		{
			get
			{
				return m_consumeMin;
			}
			set
			{
				if (m_consumeMin != value)
				{
					m_consumeMin = value;
					SetState(ObjectState.Update);
					FirePropertyChange("ConsumeMin");
				}
			}
		}

		public ushort ConsumeMax
		{
			get
			{
				return m_consumeMax;
			}
			set
			{
				if (m_consumeMax != value)
				{
					m_consumeMax = value;
					SetState(ObjectState.Update);
					FirePropertyChange("ConsumeMax");
				}
			}
		}
		
		public ushort BestMin
		{
			get
			{
				return m_bestMin;
			}
			set
			{
				if (m_bestMin != value)
				{
					m_bestMin = value;
					SetState(ObjectState.Update);
					FirePropertyChange("BestMin");
				}
			}
		}

		public ushort BestMax
		{
			get
			{
				return m_bestMax;
			}
			set
			{
				if (m_bestMax != value)
				{
					m_bestMax = value;
					SetState(ObjectState.Update);
					FirePropertyChange("BestMax");
				}
			}
		}

		public ObjectCollection Notes
		{
			get
			{
				// Lazy load as for Purchases, using Note children sorted with NoteComparer.
				if (m_notes == null)
				{
					m_notes = Cellar.GetChilds(this, ObjectType.Note);
					if (m_notes == null) m_notes = new ObjectCollection((ushort)ObjectType.Note);
					m_notes.Sort(new NoteComparer());
				}
				return m_notes;
			}
		}
		#endregion
		#region . Loading .

		public override ObjectType ObjectType
		{
			get
			{
				return ObjectType.Wine;
			}
		}

		internal override bool Load(BytesManager manager)
		{
			// Base fields come first, then this class's fields in exactly the order Write emits
			// them; reordering either method alone misreads every field after the change.
			base.Load(manager);
			m_ref = manager.GetString(10);
			m_name = manager.GetString(60);
			m_comment = manager.GetString(200);
			// Dates are stored as 10-character strings and converted back through DateTimeUtility.
			m_created = DateTimeUtility.Get(manager.GetString(10));
			m_update = DateTimeUtility.Get(manager.GetString(10));
			m_buyPrice = manager.GetFloat();
			m_evaluatePrice = manager.GetFloat();
			m_consumeMin = manager.GetShort();
			m_consumeMax = manager.GetShort();
			m_bestMin = manager.GetShort();
			m_bestMax = manager.GetShort();
			m_note = manager.GetByte();
			m_year = manager.GetShort();
			m_temperature = manager.GetByte();
			// Food type and colour are stored as single bytes and cast back to their enums.
			m_foodType = (FoodType)manager.GetByte();
			m_color = (ColorType)manager.GetByte();
			m_appellationUid = manager.GetString(Constants.KEY_LENGTH);
			m_countryUid = manager.GetString(Constants.KEY_LENGTH);
			m_cepageUid = manager.GetString(Constants.KEY_LENGTH);
			m_areaUid = manager.GetString(Constants.KEY_LENGTH);
			m_bottleTypeUid = manager.GetString(Constants.KEY_LENGTH);
			m_classificationUid = manager.GetString(Constants.KEY_LENGTH);
			m_ownerUid = manager.GetString(Constants.KEY_LENGTH);
			m_imageUid = manager.GetString(Constants.KEY_LENGTH);
			m_categoryUid = manager.GetString(Constants.KEY_LENGTH);
			m_degree = manager.GetFloat();
			m_manualManagement = manager.GetBool();
			m_bottles = manager.GetShort();
			return true;
		}

		internal override bool Write(BytesManager manager)
		{
			// The update time is stamped before writing, so the stored value is the moment of this
			// Write.
			m_update = DateTime.Now;
			base.Write(manager);
			// Strings are padded with spaces to their fixed widths of 10, 60 and 200 so each
			// record has the same layout.
			manager.Write(m_ref.PadRight(10,' '));
			manager.Write(m_name.PadRight(60,' '));
			manager.Write(m_comment.PadRight(200,' '));
			manager.Write(DateTimeUtility.Get(m_created));
			manager.Write(DateTimeUtility.Get(m_update));
			manager.Write(m_buyPrice);
			manager.Write(m_evaluatePrice);
			manager.Write(m_consumeMin);
			manager.Write(m_consumeMax);
			manager.Write(m_bestMin);
			manager.Write(m_bestMax);
			manager.Write(m_note);
			manager.Write(m_year);
			manager.Write(m_temperature);
			manager.Write((byte)m_foodType);
			manager.Write((byte)m_color);
			manager.Write(m_appellationUid);
			manager.Write(m_countryUid);
			manager.Write(m_cepageUid);
			manager.Write(m_areaUid);
			manager.Write(m_bottleTypeUid);
			manager.Write(m_classificationUid);
			manager.Write(m_ownerUid);
			manager.Write(m_imageUid);
			manager.Write(m_categoryUid);
			manager.Write(m_degree);
			manager.Write(m_manualManagement);
			manager.Write(m_bottles);
			manager.Write(reserveForUse2);
			manager.Write(reserveForUse3);
			manager.Write(reserveForUse4);
			return true;
		}

		public override ushort Length
		{
			get
			{
				// The fixed 358 is what this class adds to base.Length, so it has to be edited by
				// hand whenever a field width or field in Write changes.
				return (ushort)(base.Length + 358);
			}
		}

		#endregion

		#region . Cache manager .

		public void ClearAdditionalResources()
		{
		}

		public void Refresh()
		{
			// Only purchases and notes are dropped, so their next read reloads from the cellar;
			// assemblies and rack items keep their contents.
			if (m_purchases != null) m_purchases = null;
			if (m_notes != null) m_notes = null;
		}

		public void CreateBackupPoint()
		{
		}

		public void RestoreBackupPoint()
		{
			// Clears all four workqueues; reading each property creates a queue that has not been
			// used yet.
			this.RackItemWorkqueue.Clear();
			this.PurchaseWorkqueue.Clear();
			this.NoteWorkqueue.Clear();
			this.AssemblyWorkqueue.Clear();
		}

		#endregion

		#region . Grid fields .

		public float Grid_TotalBuyPrice
		{
			get
			{
				float res = 0.0f;
				// Sums price times purchased bottles over every purchase record; for example 6
				// bottles at 12.5 and 3 at 20 give 75 + 60 = 135.
				for (int i = 0; i < Purchases.Count; i++)
				{
					PurchaseSales ps = (PurchaseSales)Purchases[i];
					res += ps.Price * ps.PurchaseBottles;
				}
				return res;
			}
		}

		public float Grid_TotalEvaluatePrice
		{
			get
			{
				// Manual mode multiplies by Bottles, otherwise by the rack item count; for example
				// 4 rack items at 15 give 60.
				if (m_manualManagement)
					return m_bottles * m_evaluatePrice;
				else
					return m_evaluatePrice * this.RackItems.Count;
			}
		}

		public int Grid_Bottles
		{
			get
			{
				if (ManualManagement)
					return Bottles;
				else
					return RackItems.Count;
			}
		}

		public string Grid_Cepage
		{
			get
			{
				// With assemblies the result lists each share as "percent% cepage" joined by ", ",
				// such as "60% A, 40% B"; with none it shows the single Cepage.
				if (Assemblies.Count > 0)
				{
                    StringBuilder sb = new StringBuilder();
					for (int i = 0; i < Assemblies.Count; i++)
					{
						Assembly ass = (Assembly)Assemblies[i];
						sb.Append(ass.Percent.ToString() + "% " + ass.Cepage.ToString());
						if (i != Assemblies.Count - 1) sb.Append(", ");
					}
					return sb.ToString();
				}
                return Cepage.ToString();
			}
		}

		public string Grid_RackItems
		{
			get
			{
                StringBuilder sb = new StringBuilder();
				Rack currentRack = null;
				for (int i=0; i<RackItems.Count;i++)
				{
                    RackItem rackItem = RackItems[i];
                    // A rack name header is written each time the parent rack differs from the
                    // previous item's, so consecutive items of one rack share one "Name : "
                    // prefix.
                    if (rackItem.Parent != currentRack)
					{
						currentRack = rackItem.Parent;
                        sb.Append(currentRack.Name + " : ");
					}
                    sb.Append(rackItem.GetLegend() + "  ");
				}
				// Removes one trailing character when anything was written; an empty rack list
				// gives an empty string.
				if (sb.Length > 0)
					sb.Remove(sb.Length - 1,1);
                return sb.ToString();
			}
		}

		public string Grid_Color
		{
			get
			{
				// Maps the colour to its display label; Yellow shows as "Champagne" and any
				// unlisted colour as "Autre".
				if (m_color == ColorType.Red) return "Rouge";
				else if (m_color == ColorType.Rosy) return "Rosé";
				else if (m_color == ColorType.White) return "Blanc";
				else if (m_color == ColorType.Yellow) return "Champagne";
				else if (m_color == ColorType.LiqueurLike) return "Liquoreux";
				else return "Autre";
			}
		}
		#endregion

		#region . Image .
		public Image Image
		{
			get
			{
				// A failed lookup resets the stored UID to EMPTY_UID without marking the object
				// updated or raising an event, and null is returned.
				Image i = (Image)Cellar.Get((ushort)ObjectType.Image, m_imageUid);
				if (i == null) m_imageUid = Constants.EMPTY_UID;
				return i;
			}
			set
			{
				if (value != null)
				{
					if (m_imageUid != value.SystemUID)
					{
						m_imageUid = value.SystemUID;
						SetState(ObjectState.Update);
						FirePropertyChange("Image");
					}
				}
				else
				{
					if (m_imageUid != Constants.EMPTY_UID)
					{
						m_imageUid = Constants.EMPTY_UID;
						SetState(ObjectState.Update);
						FirePropertyChange("Image");
					}
				}
			}
		}
		#endregion

		#region . Cuvee .
		internal void SetCuvee(Cuvee cuvee)
		{
			// An existing cuvee with a non-blank name is kept and the new one is ignored; a null
			// or blank-named cuvee is replaced.
			if (m_cuvee != null && m_cuvee.Name.Trim().Length > 0) return;
			m_cuvee = cuvee;
		}

		internal Cuvee InternalCuvee
		{
			get
			{
				// When no cuvee is attached, a new one is created, bound to this wine's cellar and
				// parent, and marked New so Save knows it is not stored yet.
				if (m_cuvee == null)
				{
					m_cuvee = new Cuvee();
					m_cuvee.SetCellar(Cellar);
					m_cuvee.SetState(ObjectState.New);
					m_cuvee.SetParent(this);
				}
				return m_cuvee;
			}
		}

		public string Cuvee
		{
			get
			{
				if (InternalCuvee != null)
					return InternalCuvee.Name;
				return string.Empty;
			}
			set
			{
				// Renaming goes to the internal cuvee, which is created on first use, and the wine
				// itself is marked updated.
				if (InternalCuvee.Name != value)
				{
					InternalCuvee.Name = value;
					SetState(ObjectState.Update);
					FirePropertyChange("Cuvee");
				}
			}
		}
		#endregion

		public string Grid_Owner
		{
			get
			{
				// Owner never returns null here, because the getter falls back to Owner.Empty.
				return Owner.Name.Trim();
			}
		}

		public override void Save()
		{
			// The state is read before base.Save so the cuvee decision uses the state this wine
			// had when Save was called.
			bool deleted = (this.State == ObjectState.Delete);
			base.Save();
			InternalCuvee.SetParent(this);
			// A deleted wine with a cuvee still in New state has nothing stored to remove, so the
			// cuvee is not saved at all.
			if (deleted && (this.InternalCuvee.State == ObjectState.New))
				return;
			// A deleted wine with a stored cuvee marks the cuvee for deletion and saves it; in
			// every other case the cuvee is saved with its own state.
			if (deleted && (this.InternalCuvee.State != ObjectState.New))
			{
				InternalCuvee.SetState(ObjectState.Delete);
				InternalCuvee.Save();
				return;
			}
			InternalCuvee.Save();
		}

		public ObjectCollection Assemblies
		{
			get
			{
				// Lazy load as for Purchases, using Assembly children sorted with
				// AssemblyComparer.
				if (m_assemblies == null)
				{
					m_assemblies = Cellar.GetChilds(this, ObjectType.Assembly);
					if (m_assemblies == null) m_assemblies = new ObjectCollection((ushort)ObjectType.Assembly);
					m_assemblies.Sort(new AssemblyComparer());
				}
				return m_assemblies;
			}
		}

		public AssemblyWorkqueue AssemblyWorkqueue
		{
			get
			{
				if (m_assemblyItemsQueue == null)
					m_assemblyItemsQueue = new AssemblyWorkqueue(this);
				return m_assemblyItemsQueue;
			}
		}

		public void Delete()
		{
			// Children go first and the wine last; this loop only ends if Consume removes the item
			// from RackItems.
			while (RackItems.Count > 0)
				RackItems[0].Consume();
			while (Purchases.Count > 0)
			{
				// Each record is marked Delete, saved, then removed from the cached list, so the
				// while loop walks down to an empty collection.
				PurchaseSales item = (PurchaseSales)Purchases[0];
				item.SetState(ObjectState.Delete);
				item.Save();
				Purchases.Remove(item);
			}
			while (Notes.Count > 0)
			{
				Note item = (Note)Notes[0];
				item.SetState(ObjectState.Delete);
				item.Save();
				Notes.Remove(item);
			}
			while (Assemblies.Count > 0)
			{
				Assembly item = (Assembly)Assemblies[0];
				item.SetState(ObjectState.Delete);
				item.Save();
				Assemblies.Remove(item);
			}
			// The wine is deleted through Save, which also deletes or skips its cuvee as described
			// there.
			SetState(ObjectState.Delete);
			Save();
		}
	}
}
