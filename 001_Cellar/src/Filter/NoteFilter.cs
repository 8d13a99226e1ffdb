/*
 * Matches wines whose GeneralNote equals the given byte exactly.
 */
namespace MibeTo.Mobile.Framework.Filter {
	internal class NoteFilter : IFilter {

		private byte m_filter = 0;

		public NoteFilter(byte filter) {
			m_filter = filter;
		}

		public bool Match(Wine w) {
			return (w.GeneralNote == m_filter);
		}
	}
}
