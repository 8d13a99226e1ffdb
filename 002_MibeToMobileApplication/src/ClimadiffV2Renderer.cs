using System;
using System.Drawing;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Summary description for ClimadiffV2Renderer.
	/// </summary>
	public class ClimadiffV2Renderer : RoundRenderer
	{
		#region Constructeurs De Classe

        private const int ITEM_PADDING = 2;
        private bool useEngine = true;
		
		/// <summary>
		/// Constructeur
		/// </summary>
		public ClimadiffV2Renderer() 
			: base()
		{
		}

		#endregion

		/// <summary>
		/// Implementation de ICloneable
		/// </summary>
		/// <returns>Une copie de ce type de Rendu</returns>
		public override object Clone()
		{
			// The copy starts with useEngine true; it is recomputed at the next Render.
			return new ClimadiffV2Renderer();
		}

		/// <summary>
		/// Obtient le nom du rendu
		/// </summary>
		/// <returns>Nom</returns>
		public override string GetName()
		{
			return "Rendu Climadiff V2";
		}

		/// <summary>
		/// Effectuer le rendu
		/// </summary>
		/// <param name="g">Graphics</param>
		/// <param name="bounds">Zone de dessin</param>
		protected override void Render(Graphics g, Rectangle bounds)
		{
			SetSettings();
			base.Render (g, bounds);
		}

		/// <summary>
		/// Re-evaluated on each Render; a null Rack keeps the previous setting, initially true.
		/// </summary>
		private void SetSettings()
		{
            if (Rack == null)
            {
                return;
            }

            // Any rack name containing "climadiff", ignoring case, turns the offset on.
            if (Rack.Name.Trim().ToLower().IndexOf("climadiff") > -1)
            {
                this.useEngine = true;
            }
            else
            {
                useEngine = false;
            }
		}

		/// <summary>
		///  Implementation de DefaultRenderer
		/// </summary>
		/// <param name="g">Surface de dessin</param>
		/// <param name="bounds">Limite de dessin</param>
		/// <param name="row">Rangee de l'item</param>
		/// <param name="column">Colonne de l'item</param>
		protected override void DrawItem(Graphics g, Rectangle bounds, byte row, byte column  )
		{
			if ( useEngine == true )
			{
				// Only even columns shrink, 1 px per side, whatever the row: X=10, Width=20 gives
				// X=11, Width=18.
				if ( (column % 2) == 0 )
				{					
					// PAIR
					bounds.X += ITEM_PADDING/2;
					bounds.Width -= ITEM_PADDING;

					bounds.Y += ITEM_PADDING/2;
					bounds.Height -= ITEM_PADDING;
				}
			}

			base.DrawItem(g, bounds, row, column);
		}
	}
}
