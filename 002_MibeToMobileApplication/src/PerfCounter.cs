using System.Runtime.InteropServices;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Level 2 timing for sub-millisecond processing.
	/// </summary>
	public class PerfCounter
	{
		[DllImport("CoreDll.dll")]
		private static extern int QueryPerformanceFrequency(
			ref long lpFrequency	// address of current frequency
			);

		[DllImport("CoreDll.dll")]
		private static extern int QueryPerformanceCounter(
			ref long lpPerformanceCount	// address of current performance data
			);
		
		//Is the processor able to run the performance test?
		bool m_canRunPerf = false;
		long m_start = 0;
		long m_end = 0;
		long m_freq = 0;

		#region Constructeur
		public PerfCounter()
		{
			// A zero frequency means no high-resolution counter, and CanRun then stays false.
			QueryPerformanceFrequency(ref this.m_freq);
			if (m_freq != 0) 
			{
				m_canRunPerf = true;
			}
		}
		#endregion

		#region Start
		public void Start()
		{
			// Both marks are reset before reading, so a Stop from an earlier run cannot leak into
			// this one.
			this.m_start = 0;
			this.m_end = 0;
			QueryPerformanceCounter(ref this.m_start);
		}
		#endregion

		#region Stop
		public long Stop()
		{
			QueryPerformanceCounter(ref m_end);
			// Ticks are scaled to whole milliseconds and integer division truncates. Example: freq
			// 1,000,000 and 2,500,900 ticks give 2500.
			long milliseconds = ((m_end - m_start) * 1000) / m_freq;
			return milliseconds;
		}
		#endregion

		public bool CanRun
		{
			get
			{
				return this.m_canRunPerf;
			}
		}
	}
}
