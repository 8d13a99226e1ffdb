/*
 * Collects the cellar objects whose LinkedState is Change into one ordered list for upload. Build
 * clears the list and adds changed lookup items by type, then each wine followed by its changed
 * purchases and notes, then changed rack items. Lookup items therefore precede wines, and each
 * changed wine precedes its own purchases and notes.
 */
using System;
using System.Collections;

namespace MibeTo.Mobile.Framework
{
	internal class ObjectListHelper
	{
		private ArrayList m_list = new ArrayList();

		public ObjectListHelper()
		{
		}

		public int Count
		{
			get {return m_list.Count;}
		}

		public void Clear()
		{
			m_list.Clear();
		}

		/// <summary>
		/// Throws ArgumentOutOfRangeException for any index below 0 or at or beyond Count.
		/// </summary>
		public BaseObject this[int index]
		{
			get
			{
				if (index > -1 && index < m_list.Count)
				{
					return (BaseObject)m_list[index];
				}
				throw new ArgumentOutOfRangeException();
			}
		}

		public void Build(Cellar cellar)
		{
			m_list.Clear();

			// Add base item
			AddCollection(ObjectType.Area, cellar);
			AddCollection(ObjectType.BottleType, cellar);
			AddCollection(ObjectType.Category, cellar);
			AddCollection(ObjectType.Classification, cellar);
			AddCollection(ObjectType.Country, cellar);
			AddCollection(ObjectType.Name, cellar);
			AddCollection(ObjectType.Owner, cellar);
			AddCollection(ObjectType.Provider, cellar);
			AddCollection(ObjectType.TypeOfWine, cellar);

			// Add Wines
			AddWines(cellar);

			// Add racks
			AddRacks(cellar);
		}

		/// <summary>
		/// Scans every cell of each rack, row by row and then column by column. Racks themselves
		/// are never added; only changed cells that hold a rack item are.
		/// </summary>
		private void AddRacks(Cellar cellar)
		{
			ObjectCollection list = cellar.GetCollection((ushort)ObjectType.Rack);
			for (int i = 0 ; i < list.Count ; i ++)
			{
				Rack r = (Rack)list[i];
				for (byte row = 0 ; row < r.Rows ; row ++)
				{
					for (byte col = 0 ; col < r.Columns ; col ++)
					{
						RackItem item = r.Get(col, row);
						if (item != null && item.LinkedState == LinkedState.Change)
						{
							m_list.Add(item);
						}
					}
				}
			}
			list = null;
		}

		private void AddWines(Cellar cellar)
		{
			ObjectCollection list = cellar.GetCollection((ushort)ObjectType.Wine);
			for (int i = 0 ; i < list.Count ; i ++)
			{
				Wine w = (Wine)list[i];

				// A wine's purchases and notes are checked even when the wine itself is unchanged.
				if (w.LinkedState == LinkedState.Change)
				{
					m_list.Add(w);
				}

				for (int j = 0 ; j < w.Purchases.Count ; j++)
				{
					if (w.Purchases[j].LinkedState == LinkedState.Change)
					{
						m_list.Add(w.Purchases[j]);
					}
				}

				for (int j = 0 ; j < w.Notes.Count ; j++)
				{
					if (w.Notes[j].LinkedState == LinkedState.Change)
					{
						m_list.Add(w.Notes[j]);
					}
				}
			}
			list = null;
		}

		private void	AddCollection(ObjectType type, Cellar cellar)
		{
			ObjectCollection list = cellar.GetCollection((ushort)type);
			for (int i = 0 ; i < list.Count ; i ++)
			{
				if (list[i].LinkedState == LinkedState.Change)
				{
					m_list.Add(list[i]);
				}
			}
			list = null;
		}
	}
}
