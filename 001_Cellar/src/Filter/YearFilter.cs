/*
 * Matches wines whose Year equals the given year exactly, with no range.
 */
namespace MibeTo.Mobile.Framework.Filter {
	internal class YearFilter : IFilter {
		ushort m_year = 0;
		public YearFilter(ushort year) {
			m_year = year;
		}

		public bool Match(Wine w) {
			if (w.Year == m_year)
				return true;
			return false;
		}
	}
}
