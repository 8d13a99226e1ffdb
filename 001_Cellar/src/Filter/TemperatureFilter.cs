/*
 * Matches wines whose Temperature byte equals the given value exactly, with no range.
 */
namespace MibeTo.Mobile.Framework.Filter {
	internal class TemperatureFilter : IFilter {

		private byte m_temp = 0;

		public TemperatureFilter(byte temperature) {
			m_temp = temperature;
		}

		public bool Match(Wine w) {
			if (w.Temperature == m_temp)
				return true;
			return false;
		}
	}
}
