/*
 * Creates one ObjectCollection per stored object type and finds it by type code. The wine
 * collection is flagged for a fast index, and the internal cuvee collection is flagged for
 * internal use. Clear drops the collections without disposing them, while Dispose disposes each
 * one first.
 */
using System.Collections;

namespace MibeTo.Mobile.Framework {
	internal class CollectionManager {

		ArrayList m_list;
        
		public CollectionManager() {

			m_list = new ArrayList();
			// Added first, so the next line can reach it as index 0 and turn on its fast index.
			m_list.Add(new ObjectCollection((ushort)ObjectType.Wine));
			((ObjectCollection)m_list[0]).addFastIndex = true;
			m_list.Add(new ObjectCollection((ushort)ObjectType.TypeOfWine));
			m_list.Add(new ObjectCollection((ushort)ObjectType.Category));
			m_list.Add(new ObjectCollection((ushort)ObjectType.Classification));
			m_list.Add(new ObjectCollection((ushort)ObjectType.BottleType));
			m_list.Add(new ObjectCollection((ushort)ObjectType.Area));
			m_list.Add(new ObjectCollection((ushort)ObjectType.Country));
			m_list.Add(new ObjectCollection((ushort)ObjectType.Name));
			m_list.Add(new ObjectCollection((ushort)ObjectType.Provider));
			m_list.Add(new ObjectCollection((ushort)ObjectType.Owner));
			m_list.Add(new ObjectCollection((ushort)ObjectType.Rack));
			m_list.Add(new ObjectCollection((ushort)ObjectType.RackItem));
			m_list.Add(new ObjectCollection((ushort)ObjectType.ImageHeader));
			ObjectCollection cuvees = new ObjectCollection((ushort)ObjectType.InternalCuvee);
			cuvees.internalUse = true;
			m_list.Add(cuvees);
		}

		/// <summary>
		/// Searches linearly by code and returns null when no collection has that code. After Clear
		/// or Dispose the list is null, and this indexer can no longer be used.
		/// </summary>
		public ObjectCollection this[ushort code] {
			get {
				for (int i = 0; i < m_list.Count; i++) {
					if (((ObjectCollection)m_list[i]).Code == code)
						return (ObjectCollection)m_list[i];
				}
				return null;
			}
		}
        
		public void Clear() {
			m_list.Clear();
			m_list = null;
		}

		internal void Dispose() {

			for (int i = 0; i < m_list.Count; i++) {
				((ObjectCollection)m_list[i]).Dispose();
			}

			m_list.Clear();
			m_list = null;
		}

	}
}
