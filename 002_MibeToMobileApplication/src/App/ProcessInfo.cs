using System;

namespace MibeTo.Mobile.Application
{

	public class ProcessInfo
	{
		public System.IntPtr hProcess ;
		public System.IntPtr hThread ;
		public int ProcessId ;
		public int ThreadId ;
	}
}
