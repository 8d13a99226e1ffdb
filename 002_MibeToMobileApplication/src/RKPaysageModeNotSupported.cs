/*
 * On the application's startup event, brings the main form to the foreground. It sets Capture on
 * the main form, reads the capturing window's handle through GetCapture in coredll, passes it to
 * SetForegroundWindow, restores the earlier Capture value and then pumps pending messages.
 */
using System;
using System.Runtime.InteropServices;

namespace MibeTo.Mobile.Application
{
	public class RKPaysageModeNotSupported:DefaultRootKit
	{
		[DllImport("coredll.dll")]
		private static extern bool SetActiveWindow(IntPtr hWnd);
		[DllImport("coredll.dll")]
		private static extern bool SetForegroundWindow(IntPtr hWnd);
		[DllImport("coredll.dll", SetLastError=true)]
		private static extern IntPtr GetCapture();

		internal RKPaysageModeNotSupported():base(){}

		public override void OnInitialize(IApplication application)
		{
			base.OnInitialize(application);

			application.ApplicationStartUp += new EventHandler(this.OnFixStartup);
		}

		public override void OnUnInitialize()
		{
			base.OnUnInitialize();
		}

		private void OnFixStartup(object sender,EventArgs e)
		{
			System.Windows.Forms.Form actif = ((OCApplication)this.Application).Main;
			bool oldCapture = actif.Capture;
			actif.Capture = true;

			// Capture is set to true just before this call, so the handle returned is the main
			// form's.
			IntPtr hWnd = GetCapture();
			SetForegroundWindow(hWnd);
			actif.Capture = oldCapture;

			// Pending messages are processed before the startup handler returns.
			System.Windows.Forms.Application.DoEvents();
		}
	}
}
