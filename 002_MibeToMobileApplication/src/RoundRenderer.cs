using System;
using System.Drawing;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Rendu arrondit d'un cellier.
	/// Les coins des articles forme un rectangle
	/// </summary>
	public class RoundRenderer : DefaultRenderer
	{
		#region Implementation ICloneable

		/// <summary>
		/// Cosntructeur par défaut
		/// </summary>
		public RoundRenderer() : base("Mode arrondi")
		{
			// Default constructor
		}

		/// <summary>
		/// Cloner l'objet
		/// </summary>
		/// <remarks>Implementation de l'interface ICloneable</remarks>
		public override object Clone()
		{
			// Returns a fresh renderer; no state of this instance, such as Mode, is passed to the
			// copy.
			return new RoundRenderer();
		}

		#endregion

		#region Method Overriden From DefaultRenderer


		/// <summary>
		/// Dessiner un item
		/// </summary>
		/// <param name="g">Surface de dessin</param>
		/// <param name="bounds">Limite de dessin</param>
		/// <param name="row">Rangee de l'item</param>
		/// <param name="column">Colonne de l'item</param>
		/// <remarks>Implementation de DefaultRenderer</remarks>
		protected override void DrawItem(Graphics g, Rectangle bounds, byte row, byte column  )
		{
			// Select mode draws the selection variant; every other mode falls back to the plain
			// circle.
			if ( Mode == RendererMode.Select )
			{
				DrawCircleSelectionItem(g, bounds, row, column);
			}
			else
			{
				DrawCircleItem(g, bounds, row, column);
			}
		}

		#endregion
	}
}
