namespace MibeTo.Mobile.Framework.Filter {
	internal class ConsumeFilter : IFilter {

		ushort m_year = 0;

		public ConsumeFilter(ushort year) {
			m_year = year;
		}

		/// <summary>
		/// Inclusive ConsumeMin..ConsumeMax; ConsumeMax 0 leaves it open-ended, so min 2010, max 0
		/// matches 2030.
		/// </summary>
		public bool Match(Wine w) {
			// si la consommation est égal à l'année entré
			if (w.ConsumeMin <= m_year && w.ConsumeMax >= m_year)
				return true;
			// quand le vin ne faut que atteindre une consumation minimum, si la date cible est superieur alors le vin match
			else if (w.ConsumeMax == 0 && w.ConsumeMin != 0 && w.ConsumeMin <= m_year)
				return true;
			return false;
		}
	}
}
