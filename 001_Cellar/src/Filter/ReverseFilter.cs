/*
 * Inverts another filter, so it matches exactly the wines the wrapped filter rejects.
 */
namespace MibeTo.Mobile.Framework.Filter {
	internal class ReverseFilter : IFilter {
		private IFilter m_filter = null;

		public ReverseFilter(IFilter filter) {
			m_filter = filter;
		}

		public bool Match(Wine w) {
			return (!m_filter.Match(w));
		}

	}
}
