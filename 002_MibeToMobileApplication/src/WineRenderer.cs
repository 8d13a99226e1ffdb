/*
 * Fills a wine's cell with the color Utility.GetWineColor gives. A null wine, or one in
 * ObjectState.Empty, draws nothing and leaves the existing background visible.
 */
using System.Drawing;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Description résumée de WineRenderer.
	/// </summary>
	public class WineRenderer : IWineRenderer
	{
		internal WineRenderer()
		{
		}

		#region IWineRenderer Members
		public void Draw(Graphics g, Rectangle bounds, Wine wine)
		{
			if(wine != null)
				if(wine.State != ObjectState.Empty)
				{
					SolidBrush brush = new SolidBrush(Utility.GetWineColor(wine));
					g.FillRectangle(brush, bounds);
					brush.Dispose();
					brush = null;
				}
		}
		#endregion
	}
}
