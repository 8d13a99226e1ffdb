using System.Drawing;
using System.Windows.Forms;

using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Contrôle d'affichage d'une ligne.
	/// </summary>
	public class Line : Control
	{
        /// <summary>
        /// Constructeur.
        /// </summary>
		public Line()
		{
		}

		/// <summary>
		/// Paint the background
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		/// <summary>
		/// Paint
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Background erasing is skipped, and the whole control is filled with BackColor as a
			// solid block.
			e.Graphics.Clear( BackColor );
		}
	}
}
