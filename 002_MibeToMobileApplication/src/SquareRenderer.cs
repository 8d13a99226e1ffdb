/*
 * Cellar renderer named "Mode carré" that draws the square selection style in Select mode and the
 * plain square cell in every other mode; Clone returns a new instance.
 */
using System.Drawing;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
	#region Square
	public class SquareRenderer : DefaultRenderer
	{
		#region Constructeur
		public SquareRenderer() : base("Mode carré")
		{
		}
		#endregion

		#region Clone
		public override object Clone()
		{
			return new SquareRenderer();
		}
		#endregion

		#region DrawItem
		protected override void DrawItem(Graphics g, Rectangle bounds, byte row, byte column)
		{
			if(this.Mode == RendererMode.Select)
			{
				DrawSquareSelectionItem(g, bounds, row, column);
			}
			else
			{
				DrawSquareItem(g, bounds, row, column);
			}
		}
		#endregion
	}
	#endregion
}
