/*
 * Turns a free-text wine search into filters: the text is split on spaces into terms, terms joined
 * by "+" become one MultipleFilter, and each part is classified by GetFilter. The resulting list
 * is what WineQueryEngine tests each wine against.
 */
using System;
using System.Collections;
using MibeTo.Mobile.Framework.Filter;

namespace MibeTo.Mobile.Framework
{
	internal class WineQueryParser
	{
		private string m_search = null;
		private const char WHITE_SPACE = ' ';
		private ArrayList m_filters;
		private static Hashtable foodKeys;

		static WineQueryParser()
		{
			// Keys are lowercase with and without accents and in singular and plural, because
			// lookups use value.ToLower().
			foodKeys = new Hashtable();
			foodKeys.Add("aperitifs", FoodType.Aperitifs);
			foodKeys.Add("apéritifs", FoodType.Aperitifs);
			foodKeys.Add("apéritif", FoodType.Aperitifs);
			foodKeys.Add("aperitif", FoodType.Aperitifs);
			foodKeys.Add("fromage", FoodType.Cheese);
			foodKeys.Add("fromages", FoodType.Cheese);
			foodKeys.Add("desserts", FoodType.Dessert);
			foodKeys.Add("dessert", FoodType.Dessert);
			foodKeys.Add("poissons", FoodType.Fish);
			foodKeys.Add("poisson", FoodType.Fish);
			foodKeys.Add("viande rouge", FoodType.RedMeat);
			foodKeys.Add("viandes rouges", FoodType.RedMeat);
			foodKeys.Add("viande rouges", FoodType.RedMeat);
			foodKeys.Add("viandes rouge", FoodType.RedMeat);
			foodKeys.Add("viande blanche", FoodType.WhiteMeat);
			foodKeys.Add("viandes blanches", FoodType.WhiteMeat);
			foodKeys.Add("viande blanches", FoodType.WhiteMeat);
			foodKeys.Add("viandes blanche", FoodType.WhiteMeat);
			foodKeys.Add("crustacés", FoodType.ShellFish);
			foodKeys.Add("crustacé", FoodType.ShellFish);
			foodKeys.Add("crustace", FoodType.ShellFish);
			foodKeys.Add("crustaces", FoodType.ShellFish);
		}

		public WineQueryParser(string search)
		{
			m_search = search.Trim();
			// The added trailing space makes Parse flush the last term.
			m_search += " ";
			m_filters = new ArrayList();
		}

		public ArrayList Filters
		{
			get
			{
				return m_filters;
			}
		}

		public void Parse()
		{
			int position = 0;
			for (int i = 0; i < m_search.Length; i++)
			{
				if (m_search[i] == WHITE_SPACE)
				{
					IFilter iFilter = CreateFilterFromString(m_search.Substring(position, i-position));
					if (iFilter != null)
						m_filters.Add(iFilter);
					// The position lands on the space itself, and CreateFilterFromString trims it;
					// for example "rouge 2003" yields "rouge" and " 2003".
					position = i;
				}
			}
		}


		private IFilter CreateFilterFromString(string value)
		{
			string val = value.Trim();
			if (val.Length == 0) return null;
			
			IFilter res = null;
			if (val.IndexOf("+") > -1)
			{
				res = new MultipleFilter();
				int position = 0;
				// The added "+" flushes the last part; "rouge+2003" gives a MultipleFilter of a
				// colour filter and a year filter.
				val += "+";
				for (int i=0; i<val.Length; i++)
				{
					if (val[i] == '+')
					{
						IFilter iF = GetFilter(val.Substring(position, i-position));
						((MultipleFilter)res).Add(iF);
						position = i+1;
					}
				}
			}
			else
			{
				res = GetFilter(val);
			}

			return res;
        }

		private IFilter GetFilter(string value)
		{
			IFilter res = null;
			// A "*" stands for a space inside one term, so "viande*rouge" matches the food key
			// "viande rouge".
			value = value.Replace("*", " ");
			
			bool reverse = value.StartsWith("-");
				if (reverse) value = value.Substring(1);
			
			// Checks run in order and a later match overwrites res; "Blanc" starts with B, but
			// "lanc" fails to convert, so the colour filter is kept.
			if (value.Length == 4) // Year (ex. 2003)
			{
				ushort y = 0;
				try
				{
					y = Convert.ToUInt16(value);
					res = new YearFilter(y);
				}
				catch {} // no numeric value
			}
			
			if (value.Length == 1) // Note for the wine (ex. 1)
			{
				byte note = 0;
				try
				{
					note = Convert.ToByte(value);
					// Digits 1 to 5 become a note filter and 0 a zero-bottle filter; 6 to 9 fall
					// through to a text filter.
					if (note > 0 && note < 6)
						res = new NoteFilter(note);
					else if (note == 0)
                        res = new ZeroBottleFilter();
				}
				catch {} // no numeric value
			}
			
			if (value.ToLower() == "rouge")
				res = new ColorFilter(ColorType.Red);
			else if (value.ToLower() == "rose")
				res = new ColorFilter(ColorType.Rosy);
			else if (value.ToLower() == "rosé")
				res = new ColorFilter(ColorType.Rosy);
			else if (value.ToLower() == "blanc")
				res = new ColorFilter(ColorType.White);
			else if (value.ToLower() == "champagne")
				res = new ColorFilter(ColorType.Yellow);
			else if (value.ToLower() == "liquoreux")
				res = new ColorFilter(ColorType.LiqueurLike);
			
			if (value.StartsWith("T") | value.StartsWith("t"))	// Temperature serving (ex. T12)
			{
				try
				{
					byte temp = Convert.ToByte(value.Substring(1));
					res = new TemperatureFilter(temp);
				}
				catch {} // no numeric value
			}
			
			if (value.StartsWith("D") | value.StartsWith("d"))	// Alcool degree (ex. D12.5)
			{
				try
				{
					float deg = Convert.ToSingle(value.Substring(1).Replace(',', '.'), System.Globalization.NumberFormatInfo.InvariantInfo);
					res = new DegreeFilter(deg);
				}
				catch {} // no numeric value
			}
			
			if (value.StartsWith("B") | value.StartsWith("b"))	// Consumation (ex. B2002)
			{
				try
				{
					ushort year = Convert.ToUInt16(value.Substring(1));
					res = new ConsumeFilter(year);
				}
				catch {} // no numeric value
			}
			
			if (value.StartsWith("A") | value.StartsWith("a"))	// Apogee (ex. A2003)
			{
				try
				{
					ushort year = Convert.ToUInt16(value.Substring(1));
					res = new ApogeeFilter(year);
				}
				catch {} // no numeric value
			}
			
			// "dessert" starts with D, but its degree conversion fails, so this food match decides
			// the filter.
			if (foodKeys.ContainsKey(value.ToLower()))
			{
				res = new FoodFilter((FoodType)foodKeys[value.ToLower()]);
			}

			if (res == null)
				res = new StringFilter(value);
			
			// A leading "-" wraps whatever filter was built in a ReverseFilter.
			if (reverse)
			{
				return new ReverseFilter(res);
			}
			
			return res;
		}

	}
}
