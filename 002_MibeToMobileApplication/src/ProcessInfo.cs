/*
 * Process and thread handles with their ids, laid out sequentially so the class can be marshalled
 * to native code.
 */
using System;

namespace MibeTo.Mobile.Application
{

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
	public class ProcessInfo
	{
		public System.IntPtr hProcess ;
		public System.IntPtr hThread ;
		public int ProcessId ;
		public int ThreadId ;
	}
}
