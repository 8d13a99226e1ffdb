/*
 * Searches a wine's text fields, the names of its linked items and each assembly's cepage name for
 * a case-insensitive substring. Fields are tried in a fixed order, and the first hit ends the
 * search.
 */
using System;

namespace MibeTo.Mobile.Framework.Filter {
	internal class StringFilter : IFilter {
		#region Fields

		private string m_filter = null;

		#endregion

		#region Constructors

		public StringFilter(string filter) {
			// The filter is lowered once here and each wine field is lowered per call, so both
			// sides compare in lower case; for example, "RES" matches "Grande Reserve".
			m_filter = filter.ToLower();
		}

		#endregion

		public bool Match(Wine w) {
			// IndexOf returns 0 for an empty filter, so an empty filter matches every wine.
			int match = w.Reference.ToLower().IndexOf(m_filter);
			if (match > -1)
				return true;
			match = w.Name.ToLower().IndexOf(m_filter);
			if (match > -1)
				return true;
			match = w.Comment.ToLower().IndexOf(m_filter);
			if (match > -1)
				return true;
			match = w.Owner.Name.ToLower().IndexOf(m_filter);
			if (match > -1)
				return true;
			match = w.Country.Name.ToLower().IndexOf(m_filter);
			if (match > -1)
				return true;
			match = w.Area.Name.ToLower().IndexOf(m_filter);
			if (match > -1)
				return true;
			match = w.Category.Name.ToLower().IndexOf(m_filter);
			if (match > -1)
				return true;
			match = w.Cepage.Name.ToLower().IndexOf(m_filter);
			if (match > -1)
				return true;
			match = w.Classification.Name.ToLower().IndexOf(m_filter);
			if (match > -1)
				return true;
			match = w.Appellation.Name.ToLower().IndexOf(m_filter);
			if (match > -1)
				return true;
			match = w.BottleType.Name.ToLower().IndexOf(m_filter);
			if (match > -1)
				return true;
			match = w.Cuvee.ToLower().IndexOf(m_filter);
			if (match > -1)
				return true;
			for (int i = 0; i < w.Assemblies.Count; i++) {
				Assembly a = (Assembly)w.Assemblies[i];
				match = a.Cepage.Name.ToLower().IndexOf(m_filter);
				if (match > -1)
					return true;
			}
			return false;
		}
	}
}
