/*
 * Event data carrying one IWindow. It is given at construction and exposed through a read-only
 * property.
 */
using System;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Description résumée de WindowEventArgs.
	/// </summary>
	public class WindowEventArgs : EventArgs
	{
		private IWindow m_window = null;

		public WindowEventArgs(IWindow window) : base()
		{
			m_window = window;
		}

		public IWindow Window
		{
			get { return m_window; }
		}
	}
}
