using System.Collections;

namespace MibeTo.Mobile.Framework {
	internal class CollectionManager {

		ArrayList m_list;
        
		public CollectionManager() {

			m_list = new ArrayList();
			m_list.Add(new ObjectCollection(1012));
			((ObjectCollection)m_list[0]).addFastIndex = true;
			m_list.Add(new ObjectCollection(1029));
			m_list.Add(new ObjectCollection(1026));
			m_list.Add(new ObjectCollection(1030));
			m_list.Add(new ObjectCollection(1025));
			m_list.Add(new ObjectCollection(1024));
			m_list.Add(new ObjectCollection(1027));
			m_list.Add(new ObjectCollection(1028));
			m_list.Add(new ObjectCollection(1021));
			m_list.Add(new ObjectCollection(1022));
			m_list.Add(new ObjectCollection(1010));
			m_list.Add(new ObjectCollection(1011));
			m_list.Add(new ObjectCollection(1033));
			ObjectCollection img = new ObjectCollection(1071);
			img.internalUse = true;
			m_list.Add(img);
		}

		public ObjectCollection this[ushort code] {
			get {
				for (int i = 0; i < m_list.Count; i++) {
					if (((ObjectCollection)m_list[i]).Name == code)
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
