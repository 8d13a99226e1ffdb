using System;

namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Holds a Rack with controlByBuilder set for as long as the builder is in use. Close clears
	/// the flag again.
	/// </summary>
	public class RackBuilder
	{
		#region " Constructor/Destructor "

		/// <summary>
		/// Crée une instance de cette classe pour l'objet Rack
		/// </summary>
		public RackBuilder(Cellar cellar)
		{
			// The exception names "Cellar" as the parameter.
			if(cellar == null)
				throw new ArgumentNullException("Cellar");

			// A new rack starts as 10×10, named with letters on both axes, spaced 10, and in state
			// New.
			m_rack = new Rack();
			m_rack.SetCellar(cellar);
			m_rack.controlByBuilder = true;

			//Initialisation 
			m_rack.SetName("Nouvel emplacement");
			m_rack.SetRows(10);
			m_rack.SetColumns(10);
			m_rack.SetNamingType(RackNamingType.BothLetter);
			m_rack.SetRackType(RackType.Default);
			m_rack.SetRowSpace(10);
			m_rack.SetColumnSpace(10);
			m_rack.SetState(ObjectState.New);
		}
		/// <summary>
		/// An existing rack is adopted without a null check. A null rack throws on the next line.
		/// </summary>
		public RackBuilder(Rack rack)
		{
			m_rack = rack;
			m_rack.controlByBuilder = true;
		}
		public void Close()
		{
			// Close does nothing without a rack, and it can be called more than once.
			if(m_rack != null)
			{
				m_rack.controlByBuilder = false;
			}
		}
		#endregion

		#region " Public "
		#region " Propriétés "

		#region Rack

		/// <summary>
		/// Rackage utilisé par cet instance de cette classe
		/// </summary>
		public Rack Rack
		{
			get{return m_rack;}
		}
		#endregion
		#endregion

		#region " Méthodes "

		#region " Modification du rangement "
		#region " Méthodes "

		#region SetSpace

		/// <summary>
		/// Permet de définir la distance entre chaque élément (définit la position x,y 
		/// </summary>
		/// <param name="rowSpace">Espace entre deux lignes (Valeur Y +RowSpace)</param>
		/// <param name="columnSpace">Espace entre deux colonnes (Valeur X)</param>
		/// <remarks>Cette fonction est sans objet sur un rangement déjà enregistré</remarks>
		public void SetSpace(byte rowSpace, byte columnSpace) 
		{
			// Each spacing value is passed to the rack only when it differs from the current one.
			if(this.m_rack.RowSpace != rowSpace)
			{
				this.m_rack.SetRowSpace(rowSpace);
			}

			if(this.m_rack.ColumnSpace != columnSpace)
			{
				this.m_rack.SetColumnSpace(columnSpace);
			}
			
		}
		#endregion
		#region SetRackType

		/// <summary>
		/// Permet de définir le type d'emplacement visuel de l'appareil
		/// </summary>
		/// <param name="rt">Type d'icône à utiliser</param>
		/// <returns>True : Si le rangement a été configuré avec le type souhaité, false sinon</returns>
		/// <remarks>Cette fonction est sans objet sur un rangement déjà enregistré</remarks>
		public bool SetRackType(RackType rt)
		{
			// False means the type was already set. It does not mean a failure.
			if(m_rack.RackType != rt)
			{
				m_rack.SetRackType(rt);
				return true;
			}

			return false;
		}

		#endregion
		#region SetNamingType

		/// <summary>
		/// Permet de définir le nom de chaque emplacement dans le rangement
		/// </summary>
		/// <param name="rnt">Type de moyen de différenciation des emplacements</param>
		/// <returns>true : Le système à définit le type de différenciation souhaité, false sinon</returns>
		/// <remarks>Cette fonction est sans objet sur un rangement déjà enregistré</remarks>
		public bool SetNamingType(RackNamingType rnt)
		{
			if(this.m_rack.NamingType != rnt)
			{
				this.m_rack.SetNamingType(rnt);
				return true;
			}

			return false;
		}

		#endregion
		#region SetRackName

		/// <summary>
		/// Permet de définir le nom de ce rangement
		/// </summary>
		/// <param name="name">Nom du rangement. Ne peut dépasser 50 caratères</param>
		public void SetRackName(string name)
		{
			m_rack.SetName(name);
		}
		#endregion
		#region SetRowsSize

		/// <summary>
		/// Définit le nombre de lignes du rangement
		/// </summary>
		/// <param name="rows">Nombre de lignes. Doit être supérieur à 0</param>
		/// <returns>true si un changement non nul est survenu sur le nombre de lignes du rangement, false sinon. Si un enregistrement est déjà survenu puis qu'un changement est opéré : le système effectue automatiquement un enregistrement physique.</returns>
		public bool SetRowsSize(byte rows)
		{
			// Zero is rejected. Because rows is a byte, the range is 1–255.
			if(rows < 1)
				return false;

			int oldRows = (int)m_rack.Rows;
			
			if(rows == oldRows)
				return false;

			// To shrink, AllowRemoveRows must approve. TrimToRows then drops the items past the
			// new bound, and only after that is the count lowered. If it is refused, nothing
			// changes.
			if(rows < oldRows)
			{
				if(m_rack.AllowRemoveRows(rows))
				{
					m_rack.TrimToRows(rows);
					m_rack.SetRows(rows);
				}
				else
					return false;
			}
			else
				m_rack.SetRows(rows);

			return true;
		}
		/// <summary>
		/// Spécifie si il est autorisé au système de redimensionner le nombre d'éléments en ligne
		/// </summary>
		/// <param name="rows">Nombre de lignes souhaité</param>
		/// <returns>Si la valeur spécifiée en paramètre correspond au nombre de ligne actuelle, la valeur true est forcement retournée. Si le nombre de colonne actuelle est inférieur à la valeur spécifiée, une simple méthode est utilisée pour détecter si on peut redimensionner le nombre d'éléments (AllowRemoveRow). Sinon la valeur true est forcement retournée.</returns>
		public bool AllowResizeRows(byte rows)
		{
			// This repeats the checks in SetRowsSize. For an unchanged size it returns true, where
			// SetRowsSize returns false.
			if(rows < 1)
				return false;

			int oldRows = (int)m_rack.Rows;
			
			if(rows == oldRows)
				return true;
			else if(rows < oldRows)
			{
				return m_rack.AllowRemoveRows(rows);
			}
			else
				return true;
		}

		#endregion
		#region SetColumnsSize

		/// <summary>
		/// Définit le nombre de colonnes du rangement
		/// </summary>
		/// <param name="columns">Nombre de colonnes. Doit être supérieur à 0</param>
		/// <returns>true si un changement non nul est survenu sur le nombre de colonnes du rangement, false sinon. Si un enregistrement est déjà survenu puis qu'un changement est opéré : le système effectue automatiquement un enregistrement physique. </returns>
		public bool SetColumnsSize(byte columns)
		{
			// Zero is rejected. The shrink path is approved, trimmed and then set, as for rows.
			if(columns < 1)
				return false;

			int oldColumns = (int)m_rack.Columns;
			
			if(columns == oldColumns)
				return false;

			if(columns < oldColumns)
			{
				if(m_rack.AllowRemoveColumns(columns))
				{
					m_rack.TrimToColumns(columns);
					m_rack.SetColumns(columns);
				}
				else
					return false;
			}
			else
				m_rack.SetColumns(columns);

			return true;
		}
		/// <summary>
		/// Spécifie si il est autorisé au système de redimensionner le nombre d'éléments en colonne
		/// </summary>
		/// <param name="columns">Nombre de colonnes souhaité</param>
		/// <returns>Si la valeur spécifiée en paramètre correspond au nombre de colonne actuelle, la valeur true est forcement retournée. Si le nombre de colonne actuelle est inférieur à la valeur spécifiée, une simple méthode est utilisée pour détecter si on peut redimensionner le nombre d'éléments (AllowRemoveColumns). Sinon la valeur true est forcement retournée.</returns>
		public bool AllowResizeColumns(byte columns)
		{
			// For an unchanged size this returns true, where SetColumnsSize returns false.
			if(columns < 1)
				return false;

			int oldColumns = (int)m_rack.Columns;
			
			if(columns == oldColumns)
				return true;
			else if(columns < oldColumns)
				return m_rack.AllowRemoveColumns(columns);
			else
				return true;
		}

		#endregion
		#region CreateRackItem

		/// <summary>
		/// Crée un emplacement (RackItem)
		/// </summary>
		/// <param name="row">Ligne de l'élément</param>
		/// <param name="column">Colonne de l'élément</param>
		/// <returns>Instance du RackItem crée ou trouvé</returns>
		/// <remarks>Un enregistrement virtuelmalement effectué sur le vin est visible à travers le programme. Cependant celui-ci n'effectue pas d'enregistrement physique ce qui veut dire que la suppression du programme provoquera la perte des informations. Notez à ce sujet que l'appel de la méthode Fire rempli cet office</remarks>
		public RackItem CreateRackItem(byte row, byte column)
		{
			// The argument order is swapped here: the rack method takes (column, row).
			return m_rack.CreateRackItem(column, row);
		}

		#endregion
		#region RemoveRackItem

		/// <summary>
		/// Supprime un emplacement
		/// </summary>
		/// <param name="row">Ligne de l'emplacement</param>
		/// <param name="column">Colonne de l'emplacement</param>
		/// <remarks>Aucun enregistrement physique n'est effectué sur le rangement et uniquement sur l'emplacement. Après suppression, le rangement possède encore l'élément jusqu'à son rechargement en mémoire depuis le processus de stockage physique.</remarks>
		public void RemoveRackItem(byte row,byte column)
		{
			m_rack.RemoveRackItem(row,column);
		}
		#endregion
		#region Save

		/// <summary>
		/// Permet de déclencher un enregistrement physique du vin en mémoire
		/// </summary>
		/// <returns>#1.5#True : Le rangement a été enregistré, false sinon. Notez que si les dimensions du rangement sont 0 x 0, l'enregistrement n'a pas lieu</returns>
		public bool Save()
		{
			if(m_rack != null)
			{
				// A rack with zero rows or columns is never saved. A rack passed to the second
				// constructor may have either.
				if(m_rack.Columns == 0 || m_rack.Rows == 0)
					return false;

				m_rack.Save();
				return true;
			}
			return false;
		}

		#endregion
		#region NotifyChange

		/// <summary>
		/// Déclenche l'envoi à l'environement appelant de l'information de changement
		/// </summary>
		public void NotifyChange()
		{
			// Does nothing when there is no rack.
			if(m_rack != null)
				m_rack.FireChange();
		}
		#endregion
		#endregion
		#endregion
		#endregion
		#endregion

		#region " Fields "

		private Rack m_rack = null;

		#endregion
	}
}
