/*
 * Panel that paints a one-pixel black rectangle around its client area after the normal background
 * paint, giving it a visible border.
 */
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using MibeTo.Mobile.Framework;
using MibeTo.Mobile.Application.Component;


namespace MibeTo.Mobile.Application
{
	public class BorderPanel : Panel
	{
		public BorderPanel()
		{

		}

		#region OnPaintBackground()
		protected override void OnPaintBackground(PaintEventArgs e)
		{

			base.OnPaintBackground (e);


			Pen p = new Pen(Color.Black);


			Rectangle r = this.ClientRectangle;

			// DrawRectangle covers Width+1 by Height+1 pixels, so shrinking by one keeps the right
			// and bottom edges visible; a 100x50 client gives a 99x49 rectangle ending on pixel
			// 99.
			r.Width -= 1;
			r.Height -= 1;

			e.Graphics.DrawRectangle(p, r);

			p.Dispose();
			p = null;
		}
		#endregion


	}
}
