/*
 * Cellar renderer named "Mode perspective" that draws each cell according to the current Mode:
 * Display uses the perspective drawing, Select uses the perspective selection drawing, and any
 * other mode falls back to the square drawing.
 */
using System.Drawing;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
	#region PerspectiveRenderer
	public class PerspectiveRenderer : DefaultRenderer
	{
		#region Constructeur
		public PerspectiveRenderer() : base("Mode perspective")
		{
		}
		#endregion

		#region Clone
		/// <summary>
		/// Returns a fresh instance rather than a copy of this one's state.
		/// </summary>
		public override object Clone()
		{
			return new PerspectiveRenderer();
		}
		#endregion

		#region DrawItem
		protected override void DrawItem(Graphics g, Rectangle bounds, byte row, byte column)
		{
			switch(this.Mode)
			{
				case RendererMode.Display:
				{
					DrawPerspectiveItem(g, bounds, row, column);
					break;
				}
				case RendererMode.Select:
				{
					DrawPerspectiveSelectionItem(g, bounds, row, column);
					break;
				}
				default:
				{
					DrawSquareItem(g, bounds, row, column);
					break;
				}
			}
		}
		#endregion
	}
	#endregion
}
