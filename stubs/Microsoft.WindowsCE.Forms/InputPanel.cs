// Stand-in for Microsoft.WindowsCE.Forms.InputPanel, the soft input panel (SIP) of a
// Windows CE device. Off the device there is no soft keyboard: the panel is only a
// state (Enabled, raising EnabledChanged when it changes) and the band it would cover
// at the bottom of the 240x320 screen (Bounds). As on the device there is one panel:
// every instance shows the same state and hears every change.
using System;
using System.ComponentModel;
using System.Drawing;

namespace Microsoft.WindowsCE.Forms
{
	public class InputPanel : Component
	{
		private static bool s_enabled = false;
		private static EventHandler s_changed;

		public event EventHandler EnabledChanged;

		public InputPanel()
		{
			s_changed += OnChanged;
		}

		protected override void Dispose(bool disposing)
		{
			s_changed -= OnChanged;
			base.Dispose(disposing);
		}

		private void OnChanged(object sender, EventArgs e)
		{
			if (EnabledChanged != null)
				EnabledChanged(this, e);
		}

		public bool Enabled
		{
			get { return s_enabled; }
			set
			{
				if (s_enabled != value)
				{
					s_enabled = value;
					if (s_changed != null)
						s_changed(this, EventArgs.Empty);
				}
			}
		}

		public Rectangle Bounds
		{
			get { return new Rectangle(0, 240, 240, 80); }
		}
	}
}
