/*
 * After the legends are saved, invalidates every open rack window while the busy cursor and the
 * Build animation are shown. The handler is attached on initialize and detached on uninitialize.
 */
using System.Windows.Forms;

namespace MibeTo.Mobile.Application
{
	public class RKRefreshOnLegendChange:DefaultRootKit
	{
		internal RKRefreshOnLegendChange():base() {}

		public override void OnInitialize(IApplication application)
		{
			base.OnInitialize(application);
			((OCApplication)this.Application).Legends.Save += new System.EventHandler(this.Legends_Save);
		}

		public override void OnUnInitialize()
		{
			base.OnUnInitialize();
			((OCApplication)this.Application).Legends.Save -= new System.EventHandler(this.Legends_Save);
		}

		private void Legends_Save(object sender,System.EventArgs e)
		{
			// Pending window messages are processed before the cursor and the animation change.
			System.Windows.Forms.Application.DoEvents();

			// Set cursor
			this.Application.SetCursor(true);

			// Animate
			this.Application.Animate(AnimationType.Build);
			WindowsCollection windowsCol = this.Application.Windows.GetWindows(WindowType.Rack);
			// A null collection skips the loop, but the animation is still stopped and the cursor
			// reset.
			if(windowsCol != null)
			{
				for(int pos=0;pos < windowsCol.Count;pos++)
				{
					((IRackWindow)windowsCol[pos]).Invalidate();
				}
			}
			this.Application.StopAnimate();

			// Reset cursor
			this.Application.SetCursor(false);
		}
	}
}
