/*
 * Matches wines whose Food flags contain every bit of the given food.
 */
namespace MibeTo.Mobile.Framework.Filter {
	internal class FoodFilter : IFilter {

		private FoodType m_food = FoodType.None;

		public FoodFilter(FoodType food) {
			m_food = food;
		}

		public bool Match(Wine w) {
			if ((w.Food & m_food) == m_food)
				return true;
			return false;
		}
	}
}
