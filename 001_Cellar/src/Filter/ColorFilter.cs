/*
 * Matches wines whose WineColor equals the given color exactly.
 */
namespace MibeTo.Mobile.Framework.Filter {
	internal class ColorFilter : IFilter {

		private ColorType m_filter = ColorType.None;

		public ColorFilter(ColorType color) {
			m_filter = color;
		}

		public bool Match(Wine w) {
			return (w.WineColor == m_filter);
		}
	}
}
