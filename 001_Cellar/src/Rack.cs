using System;
using System.Collections;

namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Emplacement du stockage des vins. Le rangement est composé par définition d'au minimum une colonne et d'une ligne.
	/// </summary>
	public class Rack : BaseObject
	{
		#region " Constructor/Destructor "

		/// <summary>
		/// A new rack starts with no items, and its dimensions are 0 until the setters run.
		/// </summary>
		internal Rack()
		{
			m_items = new RackItemCollection();
		}
		#endregion
		#region " Public "

		#region " Event "

		public event EventHandler Change;

		internal void FireChange()
		{
			// Change is raised only while EnableEvents is true and someone is subscribed.
			if(m_enableEvents && Change != null)
			{
				Change(this,EventArgs.Empty);
			}
		}

		#endregion
		#region " Propriétés "

		#region EnableEvents

		/// <summary>
		/// Permet d'obtenir/de définir l'état de sensibilité de cette classe
		/// </summary>
		/// <remarks>La valeur prise par défaut est true</remarks>
		public bool EnableEvents
		{
			get{return m_enableEvents;}
			set
			{
				if(m_enableEvents!=value)
				{
					m_enableEvents = value;
				}
			}
		}
		private bool m_enableEvents = true;

		#endregion
		#region Columns

		/// <summary>
		/// Permet d'obtenir le nombre de colonne qu'il existe
		/// </summary>
		public byte Columns
		{
			get{return m_columns;}
		}
		private	byte m_columns = 0;
		
		/// <summary>
		/// Dimension setters only mark the rack for update. Items outside the new size must be
		/// removed separately with TrimToColumns or TrimToRows.
		/// </summary>
		internal void SetColumns(byte value)
		{
			m_columns = value;
			SetState(ObjectState.Update);
		}
		#endregion
		#region Count

		/// <summary>
		/// Obtient le nombre d'élément que ce rangement peut contenir
		/// </summary>
		public int Count
		{
			get{return m_items.Count;}
		}

		#endregion
		#region ColumnSpace

		/// <summary>
		/// Permet d'obtenir la distance en bouteille/emplacement entre chaque colonne
		/// </summary>
		public byte ColumnSpace
		{
			get{return m_columnSpace;}
		}

		internal void SetColumnSpace(byte value)
		{
			m_columnSpace = value;
			SetState(ObjectState.Update);
		}

		private byte m_columnSpace =0;
		#endregion
		#region Rows

		/// <summary>
		/// Permet d'obtenir le nombre de ligne qu'il existe
		/// </summary>
		public byte Rows
		{
			get{return m_rows;}
		}

		internal void SetRows(byte value)
		{
			m_rows = value;
			SetState(ObjectState.Update);
		}

		private	byte m_rows = 0;
		#endregion
		#region RowSpace

		/// <summary>
		/// Permet d'obtenir la distance en bouteille/emplacement entre chaque ligne
		/// </summary>
		public byte RowSpace
		{
			get{return m_rowSpace;}
		}

		internal void SetRowSpace(byte value)
		{
			m_rowSpace = value;
			SetState(ObjectState.Update);
		}

		private	byte m_rowSpace =0;
		#endregion
		#region ObjectType

		public override ObjectType ObjectType
		{
			get{return ObjectType.Rack;}
		}

		#endregion
		#region Length

		/// <summary>
		/// Longueur d'écriture du fichier
		/// </summary>
		public override UInt16 Length
		{
			// The 60 extra bytes are 6 single-byte fields, 50 for the padded name and 4 reserve
			// bytes (6 + 50 + 4 = 60). So the name must take one byte per character.
			get{return (UInt16)(base.Length + 60);}
		}

		#endregion
		#region Name

		/// <summary>
		/// Nom du rangement
		/// </summary>
		/// <remarks>#1.5#Ne peut exéder 50 caractères</remarks>
		public string Name
		{
			get{return m_name;}
        }

		internal void SetName(string name)
		{
			// The name is cut to 50 characters so that PadRight in Write keeps the record at a
			// fixed width.
			m_name = Utils.EnsureString(name,50);
			this.SetState(ObjectState.Update);
		}


		private	string m_name = String.Empty;
		#endregion
		#region NamingType

		public RackNamingType NamingType
		{
			get{return m_naming;}
		}

		internal void SetNamingType(RackNamingType value)
		{
			m_naming = value;
			SetState(ObjectState.Update);
		}
		private RackNamingType m_naming = RackNamingType.BothLetter;
		#endregion
		#region RackType

		public RackType RackType
		{
			get{return m_rackType;}
		}

		internal void SetRackType(RackType rt)
		{
			m_rackType = rt;
			SetState(ObjectState.Update);
		}

		private	RackType m_rackType = RackType.Default;

		#endregion

		#region reserveForUse X

		/// <summary>
		/// Four reserve bytes, each written as 1, follow the name and are counted in Length.
		/// </summary>
		private byte reserveForUse		= 1;
		private byte reserveForUse2	= 1;
		private byte reserveForUse3	= 1;
		private byte reserveForUse4	= 1;

		#endregion
		
		#endregion



		#region Empty

		/// <summary>
		/// Permet de savoir si ce rangement est vide ou non
		/// </summary>
		/// <remarks>True : Le rangement ne contient aucun vin. False: Un ou plusieurs de ses emplacements contiennent des vins</remarks>
		public bool Empty
		{
			get
			{
				// A rack with no items counts as empty.
				for(int i = 0;i<m_items.Count;i++)
				{
					if(!m_items[i].IsEmpty)
						return false;
				}
				return true;
			}
		}

		#endregion

		/// <summary>
		/// Permet d'obtenir un emplacement par ses coordonnées
		/// </summary>
		/// <param name="column">Colonne</param>
		/// <param name="row">Ligne</param>
		/// <returns>null si non existant</returns>
		public RackItem Get(byte column, byte row)
		{
			// Returns null when no item exists at these coordinates.
			return m_items[column, row];
		}

		/// <summary>
		/// Permet de savoir si un emplacement existe ou non à partir de ses coordonnées
		/// </summary>
		/// <param name="column">Colonne</param>
		/// <param name="row">Ligne</param>
		/// <returns>true si il existe, false sinon</returns>
		public bool Exist(byte column, byte row)
		{
			return (m_items[column, row] != null);
		}

		/// <summary>
		///  Permet de savoir si un emplacement existe et possède un vin ou non
		/// </summary>
		/// <param name="column">Colonne</param>
		/// <param name="row">Emplacement</param>
		/// <returns>true si il existe et possède un vin. false sinon</returns>
		public bool ExistWine(byte column, byte row)
		{
			RackItem ri = m_items[column,row];
			if(ri != null && !ri.IsEmpty)
			{
				ri = null;
				return true;
			}

			ri = null;
			return false;
		}
		/// <summary>
		/// Permet d'ajouter un emplacement (RackItem). Si la valeur est déjà contenu, aucune action n'est effectuée
		/// </summary>
		/// <param name="ri">RackItem</param>
		internal void Add(RackItem ri)
		{
			m_items.Add(ri);
		}


		private RackItemCollection	m_items;

		/// <summary>
		/// Crée un emplacement et le retourne
		/// </summary>
		/// <param name="column">Colonne</param>
		/// <param name="row">Ligne</param>
		/// <returns>Si il existe déjà un RackItem pour ce rangement, celui-ci est retourné. Sinon un nouvel emplacement est crée</returns>
		internal RackItem CreateRackItem(byte column, byte row)
		{
			// An existing item is reused, so each position holds at most one item.
			RackItem ri = Get(column,row);
			if(ri == null)
			{
				ri = new RackItem(this);
				// The cellar, the New state and the position are set before the item joins the
				// collection.
				ri.SetCellar(this.Cellar);
				ri.SetState(ObjectState.New);
				ri.SetPosition(column,row);
				this.Add(ri);
			}

			return ri;
		}
		/// <summary>
		/// Supprime un RackItem. Le système effectue un enregistrement physique.
		/// </summary>
		/// <param name="row">Ligne</param>
		/// <param name="column">Colonne</param>
		internal void RemoveRackItem(byte row, byte column)
		{
			RackItem ri = Get(column,row);
			
			if(ri != null)
			{
				// The deletion is saved before the item leaves the in-memory collection.
				ri.SetState(ObjectState.Delete);
				ri.Save();
				m_items.Remove(ri);
			}
		}


		#region " Comparaison Rack - ArrayList "

		/// <summary>
		/// Rechercher un vin dans un rangement
		/// </summary>
		/// <param name="w">Vin dont on recherche l'emplacement</param>
		/// <returns>null si aucun emplacement pour ce vin retourne l'emplacement ou sont stockés le vin recherchés sinon</returns>
		public RackItemCollection FindByWine(Wine w)
		{
			// Returns an empty collection when no item holds the wine.
			RackItemCollection rlstFind = new RackItemCollection();

			for(int i = 0;i<m_items.Count;i++)
			{
				if(m_items[i].Wine == w)
				{
					rlstFind.Add(m_items[i]);
				}
			}

			return rlstFind;
		}
		#endregion

		#region " Manage dimension Row/Column "

		/// <summary>
		/// start is the first column index to drop. With Columns 5 and start 3, columns 3 and 4 are
		/// checked across every row. This must run before SetColumns lowers the count, because the
		/// loops read the current Columns.
		/// </summary>
		internal bool AllowRemoveColumns(byte start)
		{
			for(int i = start;i<this.Columns;i++)
			{
				for(int j = 0;j<this.Rows;j++)
				{
					if(this.ExistWine((byte)i,(byte)j))
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Deletes and saves every item from column start onward without checking for wine, so
		/// AllowRemoveColumns should pass first. This must run before SetColumns shrinks, or the
		/// loop finds nothing to remove.
		/// </summary>
		internal void TrimToColumns(byte start)
		{
			for(int i = start;i<this.Columns;i++)
			{
				for(int j = 0;j<this.Rows;j++)
				{
					RackItem ri = this.Get((byte)i,(byte)j);
					if(ri != null)
					{
						ri.SetState(ObjectState.Delete);
						ri.Save();
						m_items.Remove(ri);
					}
				}
			}
		}

		/// <summary>
		/// Same check as for columns, applied to rows start through Rows - 1 across every column.
		/// </summary>
		internal bool AllowRemoveRows(byte start)
		{
			for(int i = start;i<this.Rows;i++)
			{
				for(int j = 0;j<this.Columns;j++)
				{
					if(this.ExistWine((byte)j,(byte)i))
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Must run before SetRows shrinks and after AllowRemoveRows has passed.
		/// </summary>
		internal void TrimToRows(byte start)
		{
			for(int i = start;i<this.Rows;i++)
			{
				for(int j = 0;j<this.Columns;j++)
				{
					RackItem ri = this.Get((byte)j,(byte)i);
					if(ri != null)
					{
						ri.SetState(ObjectState.Delete);
						ri.Save();
						m_items.Remove(ri);
					}
				}
			}
		}
		#endregion
		#endregion

		#region " Internal "

		internal override bool Write(BytesManager manager)
		{
			// Write throws unless controlByBuilder is set. Delete sets it only around its own
			// Save.
			if(controlByBuilder)
			{
				base.Write(manager);
                
				// The field order here must match Load exactly.
				manager.Write(m_columns);
				manager.Write(m_rows);
				manager.Write(m_rowSpace);
				manager.Write(m_columnSpace);
				manager.Write((byte)m_rackType);
				manager.Write((byte)m_naming);
				manager.Write(m_name.PadRight(50,' '));
				manager.Write(reserveForUse);
				manager.Write(reserveForUse2);
				manager.Write(reserveForUse3);
				manager.Write(reserveForUse4);
			}
			else
			{
				throw new Exception("Impossible d'appeler la méthode Write de l'objet Rack");
			}
			return true;
		}

		internal override bool Load(BytesManager manager)
		{
			base.Load(manager);
            
			m_columns	= manager.GetByte();
			m_rows		= manager.GetByte();
			m_rowSpace = manager.GetByte();
			m_columnSpace = manager.GetByte();
			// These byte values are cast to the enums without any range check.
			m_rackType = (RackType)manager.GetByte();
			m_naming = (RackNamingType)manager.GetByte();

			m_name = manager.GetString(50);
			
			return true;
		}

		#endregion

		#region " Override "

		/// <summary>
		/// Permet d'obtenir la representation textuelle de ce rangement
		/// </summary>
		/// <remarks>Renvoi une copie du nom</remarks>
		public override string ToString()
		{
			return m_name;
		}


		#endregion

		#region " Delete "
		/// <summary>
		/// Permet de supprimer un rangement
		/// </summary>
		/// <remarks>#1.5#Cette fonction effectue un enregistrement physique, soyez prudent cependant la suppression est totale si les vins présents dans ce rangements sont eux aussi supprimés</remarks>
		public void Delete()
		{
			for(int i = 0;i<this.m_items.Count;i++)
			{
				// Wine in each occupied slot is consumed before the slot itself is deleted.
				if(!this.m_items[i].IsEmpty)
					this.m_items[i].Consume();

				this.m_items[i].SetState(ObjectState.Delete);
				this.m_items[i].Save();
			}
			this.SetState(ObjectState.Delete);
			// The flag is raised just for this Save so that Write accepts the call, then it is
			// reset.
			this.controlByBuilder = true;
			this.Save();
			this.controlByBuilder = false;
		}

		#endregion

		#region " Fields "

		internal bool			controlByBuilder= false;
		
		#endregion
	}
}
