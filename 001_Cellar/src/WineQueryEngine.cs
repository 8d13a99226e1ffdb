/*
 * Runs every parsed filter against each wine and adds one WineResult for a wine when any filter
 * matches, so space-separated terms act as alternatives.
 */
using System.Collections;
using MibeTo.Mobile.Framework.Filter;

namespace MibeTo.Mobile.Framework
{
	internal class WineQueryEngine
	{
		WineQueryParser m_parser = null;
		ObjectCollection m_wines = null;
		WineResults m_results = new WineResults();

		public WineQueryEngine(WineQueryParser parser, ObjectCollection wines)
		{
			m_wines = wines;
			m_parser = parser;
		}

		public WineResults Search()
		{
			if (m_wines != null)
			{
				m_parser.Parse();
				ArrayList filters = m_parser.Filters;
				if (filters.Count > 0)
				{
					for (int i=0; i<m_wines.Count; i++)
					{
						Wine wine = (Wine)m_wines[i];
						for (int j = 0; j < filters.Count; j++)
						{
							if (((IFilter)filters[j]).Match(wine))
							{
								IResult rslt = new WineResult(wine);
								m_results.Add(rslt);
								// Stops at the first matching filter so that a wine is never added
								// twice in one pass.
								break;
							}
						}
					}
				}
			}
			return m_results;
		}
	}
}
