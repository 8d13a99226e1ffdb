// Stand-in for Microsoft.WindowsCE.Forms.InputPanel, the soft input panel (SIP) of a
// Windows CE device. Off the device there is no soft keyboard: the panel is only a
// state (Enabled, raising EnabledChanged when it changes) and the band it would cover
// at the bottom of the 240x320 screen (Bounds).
using System;
using System.ComponentModel;
using System.Drawing;

namespace Microsoft.WindowsCE.Forms
{
	public class InputPanel : Component
	{
		private bool m_enabled = false;

		public event EventHandler EnabledChanged;

		public bool Enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled != value)
				{
					m_enabled = value;
					if (EnabledChanged != null)
						EnabledChanged(this, EventArgs.Empty);
				}
			}
		}

		public Rectangle Bounds
		{
			get { return new Rectangle(0, 240, 240, 80); }
		}
	}
}
