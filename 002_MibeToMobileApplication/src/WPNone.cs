/*
 * The "Aucune" (none) preview: it is declared as 1×1, and Draw only clears the whole target to
 * WhiteSmoke.
 */
using System.Drawing;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
	public class WPNone : DefaultWinePreview
	{
		internal WPNone() : base("Aucune", 1, 1)
		{

		}

		#region IWinePreview Members
		public override void Draw(Graphics graphics, RackItem item)
		{
			graphics.Clear(Color.WhiteSmoke);
		}
		#endregion
	}
}
