using System.Collections;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Summary description for MultipleLegend.
	/// </summary>
	internal class MultipleLegend : DefaultLegend
	{
		/// <summary>
		/// list of legends handled
		/// </summary>
		private ArrayList m_legends = new ArrayList();

		public MultipleLegend()
		{
		}

		/// <summary>
		/// Add a legend to the collection
		/// </summary>
		/// <param name="legend">A legend</param>
		public void Add(ILegend legend) 
		{
			m_legends.Add(legend);
		}
		
		/// <summary>
		/// The legend collection handled by the multiple legend
		/// </summary>
		internal ArrayList Legends
		{
			get { return m_legends;}
		}

		/// <summary>
		/// Redefines virtual method. Test if the given wine match the multiple rules.
		/// </summary>
		/// <param name="w">the wine to test</param>
		/// <returns>true if the legend match, false else</returns>
		public override bool Match(MibeTo.Mobile.Framework.Wine w)
		{
			// Every sub-legend must match, like a logical AND. The loop stops at the first
			// failure. An empty list matches every wine, and this legend's own Direction is not
			// consulted.
			bool result = true;
			for( int i=0 ; i<m_legends.Count ; i++)
			{
				result = ((ILegend)m_legends[i]).Match(w);
				if (! result ) return false;
			}
			// si on arrive ici, c'est que l'ensemble des lgications sont réussies
			return true;
		}
	}
}
