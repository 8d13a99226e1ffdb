/*
 * Keeps a list of spies and notifies only those that watch the changed object's type. Register
 * ignores duplicates. Registering or unregistering from inside Notify invalidates the list
 * enumerator, which then throws.
 */
using System;
using System.Collections;

namespace MibeTo.Mobile.Framework {
	internal class SpyManager {

		ArrayList m_list = new ArrayList();

		public SpyManager() {

		}

		public void Register(ISpy spy) {
			if (!m_list.Contains(spy))
				m_list.Add(spy);
		}

		public void UnRegister(ISpy spy) {
			if (m_list.Contains(spy))
				m_list.Remove(spy);
		}

		internal void Notify(BaseObject source, ActionType action) {
			IEnumerator enumerator = m_list.GetEnumerator();
			while (enumerator.MoveNext()) {
				ISpy spy = (ISpy)enumerator.Current;
				// si c'est le meme type
				if (spy.Contains(source.ObjectType))
					spy.Notify(source, action);
			}
			enumerator = null;
		}
	}
}
