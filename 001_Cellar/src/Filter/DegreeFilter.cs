/*
 * Matches wines whose Degree exactly equals the given float, with no tolerance.
 */
namespace MibeTo.Mobile.Framework.Filter {
	internal class DegreeFilter : IFilter {

		float m_degree = 0;

		public DegreeFilter(float degree) {
			m_degree = degree;
		}

		public bool Match(Wine w) {
			if (w.Degree == m_degree)
				return true;
			return false;
		}
	}
}
