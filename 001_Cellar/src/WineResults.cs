/*
 * Ordered list of IResult entries that the query engine fills; the indexer casts entries back to
 * IResult, and Sort orders them with ResultComparer.
 */
using System;
using System.Collections;

namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Wine Results.
	/// </summary>
	public class WineResults
	{
		#region . Declaration .
		private ArrayList m_results = new ArrayList();
		#endregion

		public WineResults()
		{
		}

		#region . Results access .
		internal void Add(IResult result)
		{
			m_results.Add(result);
		}

		public IResult this[ int index ]
		{
			get { return (IResult)m_results[ index ]; }
		}

		public int Count
		{
			get { return m_results.Count; } 
		}
        #endregion

        #region . Results Utilities .
        internal void Sort()
        {
            m_results.Sort(new ResultComparer());
        }
        #endregion
    }
}
