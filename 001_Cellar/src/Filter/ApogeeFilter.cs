namespace MibeTo.Mobile.Framework.Filter {
	internal class ApogeeFilter : IFilter {

		ushort m_year = 0;

		public ApogeeFilter(ushort year) {
			m_year = year;
		}

		/// <summary>
		/// Inclusive BestMin..BestMax match; BestMax 0 with nonzero BestMin means no upper bound.
		/// </summary>
		public bool Match(Wine w) {
			// si l'apogé est égal à l'année entré
			if (w.BestMin <= m_year && w.BestMax >= m_year)
				return true;
			// quand le vin ne faut que atteindre un apogé minimum, si la date cible est superieur alors le vin match
			else if (w.BestMax == 0 && w.BestMin != 0 && w.BestMin <= m_year)
				return true;
			return false;
		}
	}
}
