namespace MibeTo.Mobile.Framework.Filter {
	internal class ZeroBottleFilter : IFilter {

		public ZeroBottleFilter() {
		}

		/// <summary>
		/// Manual management decides by Bottles alone; otherwise a wine counts as empty when no
		/// rack item holds it.
		/// </summary>
		public bool Match(Wine w) {
			// le vin est en gestion manuelle, et la bouteille est égal à zero - oui il match
			if (w.ManualManagement && w.Bottles == 0)
				return true;
			// sinon si le vin est en gestion manuelle et a des bouteilles - no match
			else if (w.ManualManagement && w.Bottles > 0)
				return false;
			// si aucun casier utilisent le vin - match
			else if (w.RackItems.Count == 0)
				return true;
			// sinon ... no match
			return false;
		}
	}
}
