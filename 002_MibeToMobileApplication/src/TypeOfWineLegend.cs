using System;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Summary description for TypeOfWineLegend.
	/// </summary>
	internal class TypeOfWineLegend : DefaultLegend
	{
	
		private string m_value = string.Empty;
	

		/// <summary>
		/// Creates a type of wine legends
		/// </summary>
		/// <param name="value">A grape variety name</param>
		public TypeOfWineLegend(string value)
		{
			m_value = value;
			SetValue(value);
		}
	
		/// <summary>
		/// Redefines virtual method. Test if the given wine match the type of wine rules.
		/// </summary>
		/// <param name="w">the wine to test</param>
		/// <returns>true if the legend match, false else</returns>
		public override bool Match(MibeTo.Mobile.Framework.Wine w)
		{
			// Both sides are lowercased, so "Merlot" matches "merlot". Any Direction other than
			// Equal inverts the test.
			if (Direction == DirectionType.Equal) 
				return w.Cepage.Name.ToLower()== m_value.ToLower();
			else 
				return (w.Cepage.Name.ToLower() != m_value.ToLower());
		}

		public override string GetLegend()
		{
			return "Cépage " + m_value.ToString();
		}
	}
}
