using System;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Summary description for Yearlegend.
	/// </summary>
	internal class YearLegend : DefaultLegend
	{
	
		private ushort m_year = 0;
	

		/// <summary>
		/// Creates a year legends
		/// </summary>
		/// <param name="year">A year value</param>
		public YearLegend(ushort year)
		{
			m_year = year;
			SetValue(year.ToString());
			// 9999 means the current year at the moment the legend is built. SetValue has already
			// run, so the stored value stays "9999", while Match and GetLegend use the resolved
			// year.
			if (m_year == 9999) m_year = Convert.ToUInt16(DateTime.Now.Year);
		}
	
		/// <summary>
		/// Redefines virtual method. Test if the given wine match the year rules.
		/// </summary>
		/// <param name="w">the wine to test</param>
		/// <returns>true if the legend match, false else</returns>
		public override bool Match(MibeTo.Mobile.Framework.Wine w)
		{
			if (Direction == DirectionType.Equal) 
				return w.Year == m_year;
			else 
				return (w.Year != m_year);
		}

		public override string GetLegend()
		{
			return "Année " + m_year.ToString();
		}
	}
}
