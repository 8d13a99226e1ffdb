/*
 * Wraps one matched wine as an IResult, with Percent fixed at 0 for every result.
 */
namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Wine Result.
	/// </summary>
	public class WineResult : IResult
	{
		#region . Declaration .
		private Wine m_wine = null;
		#endregion

		internal WineResult(Wine w)
		{
			m_wine = w;
		}

		#region . IResult implementation .
		public Wine Wine
		{
			get { return m_wine; }
		}

        public int Percent
        {
            get { return 0; }
        }
		#endregion
	}
}
