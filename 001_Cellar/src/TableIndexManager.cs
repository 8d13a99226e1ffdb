/*
 * Holds the index tables for purchases, images, notes and assemblies, which can be found by type
 * code or walked by position with Count. Clear drops the tables without disposing them, while
 * Dispose disposes each one first; after either call the manager can no longer be used.
 */
using System.Collections;

namespace MibeTo.Mobile.Framework {
	internal class TableIndexManager {

		ArrayList m_list;

		public TableIndexManager() {
			m_list = new ArrayList();
			m_list.Add(new Table((ushort)ObjectType.PurchaseSales));
			m_list.Add(new Table((ushort)ObjectType.Image));
			m_list.Add(new Table((ushort)ObjectType.Note));
			m_list.Add(new Table((ushort)ObjectType.Assembly));
		}
		/// <summary>
		/// Obtiens une table en fonction de son code
		/// </summary>
		public Table this[ushort code] {
			// Returns null for a code that has no table.
			get {
				for (int i = 0; i < m_list.Count; i++) {
					if (((Table)m_list[i]).Code == code)
						return (Table)m_list[i];
				}
				return null;
			}
		}
        
		internal Table this[int index] {
			get { return (Table)m_list[index]; }
		}

		internal int Count {
			get { return m_list.Count; }
		}

		public void Clear() {
			m_list.Clear();
			m_list = null;
		}

		internal void Dispose() {
			for (int i = 0; i < m_list.Count; i++) {
				((Table)m_list[i]).Dispose();
			}
			m_list.Clear();
			m_list = null;
		}
	}
}
