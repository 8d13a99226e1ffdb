/*
 * Subscribes to the application settings' PropertyChanged event on initialize and unsubscribes on
 * uninitialize. A change to any settings property invalidates every open rack window, with the
 * busy cursor and the Busy animation shown around the work.
 */
using System.ComponentModel;


namespace MibeTo.Mobile.Application
{
	public class RKInvalidateOnSizeChanged:DefaultRootKit
	{
		internal RKInvalidateOnSizeChanged():base() {}

		public override void OnInitialize(IApplication application)
		{
			base.OnInitialize(application);

			((OCApplication)this.Application).Settings.PropertyChanged += new PropertyChangedEventHandler(Settings_PropertyChanged);
		}

		/// <summary>
		/// Removing a newly built delegate works because delegates to the same method on the same
		/// instance compare equal.
		/// </summary>
		public override void OnUnInitialize()
		{
			base.OnUnInitialize();

			((OCApplication)this.Application).Settings.PropertyChanged -= new PropertyChangedEventHandler(Settings_PropertyChanged);
		}

		private void Settings_PropertyChanged(object sender,PropertyChangedEventArgs e)
		{
			this.InvalidateRackWindows();
		}

		private void InvalidateRackWindows()
		{
			// Set cursor
			this.Application.SetCursor(true);

			// Animate
			this.Application.Animate(AnimationType.Busy);

			// Invalidate all rack
			WindowsCollection windowsCol = this.Application.Windows.GetWindows(WindowType.Rack);
			// With no rack windows the loop is skipped, but the animation is still stopped and the
			// cursor reset.
			if(windowsCol != null && windowsCol.Count > 0)
			{
				for(int pos=0;pos < windowsCol.Count;pos++)
				{
					((IRackWindow)windowsCol[pos]).Invalidate();
				}
			}

			// Stop animate
			this.Application.StopAnimate();

			// Reset cursor
			this.Application.SetCursor(false);
		}
	}
}
