using System;
using System.Collections;

namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Objet de stockage d'un vin dans un rangement. Notez que la valeur Wine est null s'il n'y a pas de vin à la position donnée.
	/// </summary>
	public class RackItem: BaseObject
	{

		#region " Constructor / Destructor"
		internal RackItem(Rack parent)
		{
			m_parent = parent;
		}

		internal RackItem()
		{
		}
		public override ObjectType ObjectType
		{
			get{return ObjectType.RackItem;}
		}
		#endregion

		#region " Public "
		#region " Event "

		#endregion
		#region " Propriétés "
		#region ObjectType
		#endregion
		#region Parent

		internal void SetParent(Rack parent)
		{
			m_parent = parent;
		}
		/// <summary>
		/// Rangement parent
		/// </summary>
		/// <remarks>La valeur par défaut est null</remarks>
		public Rack Parent
		{
			get
			{
				return m_parent;
			}
		}

		#endregion
		#region Column

		/// <summary>
		/// Colonne de cet emplacement
		/// </summary>
		public byte Column
		{
			get{return m_column;}
		}
		private	byte m_column = 0;
		#endregion
		#region Row

		/// <summary>
		/// Ligne de cet emplacement
		/// </summary>
		public byte Row
		{
			get{return m_row;}
		}

		private byte m_row = 0;

		#endregion
		#region IsEmpty

		/// <summary>
		/// Permet de savoir si un vin est stocké dans cet emplacement
		/// </summary>
		public bool IsEmpty
		{
			// This goes through the Wine getter, so a read may query the cellar.
			get{return (Wine == null);}
		}

		#endregion
		#region Wine	

		/// <summary>
		/// Vin associé, peut être null si pas de vins
		/// </summary>
		public Wine Wine
		{
			get
			{
				if(m_wineUid == Constants.EMPTY_UID)
				{
					return null;
				}
				else
				{
					// A found wine is cached. A null lookup is not cached, so it is retried on the
					// next read.
					if(m_wine == null)
						m_wine = (Wine)this.Cellar.Get((ushort)ObjectType.Wine, m_wineUid);

					return m_wine;
				}
			}
			set
			{
				if(value != null)
				{
					// The uid and the cached wine are always set together.
					m_wineUid = value.SystemUID;
					m_wine = value;
				}
				else
				{
					m_wineUid = Constants.EMPTY_UID;
					m_wine = null;
				}
				SetState(ObjectState.Update);
			}
		}

		internal string WineUID{get{return m_wineUid;}}
		private string m_wineUid = Constants.EMPTY_UID;
		private Wine m_wine = null;
		#endregion

		internal void SetPosition(byte column, byte row)
		{
			m_column = column;
			m_row = row;
		}
		#region GetLegend

		/// <summary>
		/// Obtient la légende de l'emplacement courant
		/// </summary>
		/// <returns>Légende de l'emplacement</returns>
		/// <remarks>Utilise le parent pour récupérer des informations</remarks>
		public string GetLegend()
		{
			// Gives "row;column". For example, row 0, column 2 gives "A;C" with BothLetter and
			// "1;3" with BothNumeric.
			return GetLegend(this.m_row,true) + ";" +this.GetLegend(this.m_column,false);
		}
		private string GetLegend(byte value,bool y)
		{
			string legend = "";

			if(y)
			{
				if( m_parent.NamingType == RackNamingType.BothLetter
					|| m_parent.NamingType == RackNamingType.NumericOnXLetterOnY)
				{
					// Letters map index 0 to 'A' (65 + index), so A–Z covers indices 0–25.
					legend = Convert.ToChar(65+value).ToString();
				}
				else if(m_parent.NamingType == RackNamingType.BothNumeric
					|| m_parent.NamingType == RackNamingType.LetterOnXNumericOnY)
				{
					legend = Convert.ToString(value+1);
				}
			}
			else
			{
				if(		m_parent.NamingType == RackNamingType.BothLetter
					||	m_parent.NamingType == RackNamingType.LetterOnXNumericOnY)
				{
					legend = Convert.ToChar(65+value).ToString();
				}
				else if(m_parent.NamingType == RackNamingType.BothNumeric
					|| m_parent.NamingType == RackNamingType.NumericOnXLetterOnY)
				{
					legend = Convert.ToString(value+1);
				}
			}

			// A naming type not handled above falls back to the raw 0-based index.
			if(legend == "")
				legend = Convert.ToString(value);

			return legend;
		}
		#endregion
		#region Length

		/// <summary>
		/// Longueur d'écriture du fichier
		/// </summary>
		public override UInt16 Length
		{
			// 10 must equal what Write adds after base.Write: two uids plus the column and row
			// bytes.
			get{return (UInt16)(base.Length + 10);}
		}

		#endregion
		#region AllowDelete

		/// <summary>
		/// Permet de savoir si un objet peut être supprimé
		/// </summary>
		public override bool AllowDelete
		{
			get{return true;}
		}
		#endregion
		#endregion

		/// <summary>
		/// Consomme immédiatement la bouteille à laquelle cet emplacement est rattaché.
		/// </summary>
		/// <remarks>
		/// 	<para>Cette méthode, envoit la bouteille en effacement de la bouteille ayant cet identifiant de rangement.
		/// 		Le champ est considéré comme absent.</para>
		/// </remarks>
		public void Consume()
		{
			Wine w = this.Wine;
			// Nothing happens when there is no wine or the wine is marked for delete.
			if(w != null && w.State != ObjectState.Delete)
			{
				this.SendToSyncQueue();
				// This must run before Wine is set to null, because it reaches the rack list
				// through this.Wine.
				this.Wine.RackItems.Remove(this);
				w.FirePropertyChange("RackItems");
				this.Wine = null;
				this.Save();
				Parent.FireChange();
			}
		}

		#region " Internal "

		internal int Value
		{
			get
			{
				// The 1-based row and column are joined as decimal digits. For example, row 1,
				// column 2 gives "2" + "3" = 23.
				string val =(this.m_row+1).ToString() + (this.m_column+1).ToString();
				System.Console.WriteLine(val);
				return Convert.ToInt32(val);
			}
		}


		internal string ParentUID{get{return m_parentUid;}}
		private string m_parentUid = Constants.EMPTY_UID;

		internal override bool Write(BytesManager manager)
		{
			// A parent is required. Its current uid is copied into m_parentUid before anything is
			// written.
			if(m_parent != null)
			{
				m_parentUid = m_parent.SystemUID;
				base.Write(manager);
                
				manager.Write(m_parentUid);
				manager.Write(m_wineUid);
				manager.Write(m_column);
				manager.Write(m_row);
			}
			else
			{
				throw new Exception("Impossible d'appeler la méthode Write de l'objet RackItem si le parent est indéfini");
			}
			return true;
		}

		/// <summary>
		/// Load restores only the parent's uid. SetParent must be called before this item can be
		/// written.
		/// </summary>
		internal override bool Load(BytesManager manager)
		{
			base.Load(manager);
			m_parentUid = manager.GetString(Constants.KEY_LENGTH);
			m_wineUid = manager.GetString(Constants.KEY_LENGTH);
			m_column = manager.GetByte();
			m_row = manager.GetByte();
			
			return true;
		}

		#endregion
		#endregion
		#region " Private "
		private Rack				m_parent = null;

		#endregion
	}

	/// <summary>
	/// Cette classe représente un ensemble d'élément RackItem
	/// </summary>
	public class RackItemCollection: CollectionBase
	{
		#region Constructor/Destructor
		
		internal RackItemCollection()
		{}
		
		#endregion

		#region " NetCF "
		
		public RackItem this[int index]
		{
			get {return  (RackItem)List[index];}
			set {List[index] = value;}
		}
		
		#endregion
		#region " Propriétés "

		#region Item

		/// <summary>
		/// Obtient un élément par ses coordonnées
		/// </summary>
		public RackItem this[byte column, byte row]
		{
			get
			{
				// Linear scan that returns the first match, or null when no item is at that
				// position.
				for(int i = 0;i<List.Count;i++)
				{
					RackItem ri = (RackItem)List[i];
					if(ri.Column == column
						&& ri.Row == row)
					{
						return ri;
					}
				}
				return null;
			}
		}

		#endregion

		#endregion
		#region " Méthodes "
		#region " NetCF Alternative "
		#region Add

		/// <summary>
		/// Ajoute un élément
		/// </summary>
		public int Add(RackItem value)
		{
			return List.Add(value);
		}

		#endregion
		#region Contains

		/// <summary>
		/// Détermine si un élément est contenu dans la collection actuelle
		/// </summary>
		/// <returns>True : L'élément est contenu dans la collection. False sinon</returns>
		public bool Contains(RackItem value)
		{
			for(int i = 0;i<List.Count;i++)
			{
				// Matches by SystemUID, not by reference. A null value throws here.
				if(((RackItem)List[i]).SystemUID == value.SystemUID)
					return true;
			}
			return false;
		}

		#endregion
		#region IndexOf


		internal int IndexOf(RackItem value)
		{
			return List.IndexOf(value);
		}

		#endregion
		#region Insert

		internal void Insert(int index, RackItem value)
		{
			List.Insert(index,value);
		}

		#endregion
		#region Remove

		internal void Remove(RackItem value)
		{
			if(Contains(value))
				List.Remove(value);
		}

		#endregion
		#endregion

		/// <summary>
		/// Permet de trier les éléments de cette liste
		/// </summary>
		public void Sort()
		{
			// Sorts by parent uid, then by row, then by column.
			this.InnerList.Sort(new RackItemComparer());
		}
		#endregion
	}


	/// <summary>
	/// Comparateur de rangement (emplacement)
	/// </summary>
	public class RackItemComparer: IComparer
	{
		public int Compare(object x, object y)
		{
			RackItem rix = (RackItem)x;
			RackItem riy = (RackItem)y;

			// Items in different racks are ordered by parent uid. Within one rack, row 0, column 5
			// sorts before row 1, column 0.
			int cmp = String.Compare(rix.ParentUID,riy.ParentUID);
			if(cmp == 0)
			{
				int colVal = rix.Column - riy.Column;
				int rowVal = rix.Row - riy.Row;

				if(rowVal > 0)
				{
					return 1;
				}
				else if(rowVal < 0)
				{
					return -1;
				}
				else //Les lignes sont égales
				{
					if(colVal > 0)
					{
						return 1;
					}
					else if(colVal < 0)
					{
						return -1;
					}
					else
						return 0;
				}
			}
			else
				return cmp;
		}
	}
}
