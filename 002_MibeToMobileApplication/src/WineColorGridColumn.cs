/*
 * Text grid column that keeps the IApplication it was built with and offers a GetColumnValueAtRow
 * that returns French wine colour labels.
 */
namespace MibeTo.Mobile.Application
{
	public class WineColorGridColumn : System.Windows.Forms.DataGridTextBoxColumn
	{
		private MibeTo.Mobile.Application.IApplication m_application = null;

		internal WineColorGridColumn(MibeTo.Mobile.Application.IApplication application)
		{
			m_application = application;
		}

		/// <summary>
		/// Compares the text against Red, Rosy, White, Yellow and LiqueurLike and returns the
		/// French label for the match, or "Autre" for anything else.
		/// </summary>
		protected object GetColumnValueAtRow(System.Windows.Forms.CurrencyManager source, int rowNum)
		{
			object mat = "mat";
            
			string color = mat.ToString();
			if(color == "Red")
			{
				return "Rouge";
			}
			else if(color == "Rosy")
			{
				return "Rosé";
			}
			else if(color == "White")
			{
				return "Blanc";
			}
			else if(color == "Yellow")
			{
				return "Champagne";
			}
			else if(color == "LiqueurLike")
			{
				return "Liquoreux";
			}

			return "Autre";
		}
	}
}
