using System.Collections;

namespace MibeTo.Mobile.Framework.Filter {
	internal class MultipleFilter : IFilter {
		ArrayList m_filters = new ArrayList();

		public MultipleFilter() {
		}

		public void Add(IFilter filter) {
			m_filters.Add(filter);
		}

		/// <summary>
		/// Logical AND that stops at the first failing filter; an empty list matches every wine.
		/// </summary>
		public bool Match(Wine w) {
			bool match = true;
			for (int i = 0; i < m_filters.Count; i++) {
				match = ((IFilter)m_filters[i]).Match(w);
				// si match est faux on quitte - cela signifie que l'un des filtres à échoué
				if (match == false)
					return false;
			}
			return match;
		}
	}
}
