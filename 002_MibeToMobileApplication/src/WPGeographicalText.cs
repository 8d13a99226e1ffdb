/*
 * A wine preview that draws a wine's details as text only, with no image, in a 190×80 box. Draw
 * keeps the rack item's wine for DrawInfos and paints a WhiteSmoke bitmap with a black border.
 * DrawInfos then writes four lines starting 10 pixels in, and the finished bitmap is copied onto
 * the target at its origin.
 */
using System;
using System.Drawing;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Description résumée de WPGeographicalText.
	/// </summary>
	public class WPGeographicalText : DefaultWinePreview
	{
		Wine m_wine = null;

		internal WPGeographicalText() : base("Géographique sans image", 190, 80)
		{
		}

		#region IWinePreview Members
		public override void Draw(Graphics graphics, RackItem item)
		{
			SetDataSource(item.Wine);

			Bitmap bmp = new Bitmap(190, 80);
			Graphics g = Graphics.FromImage(bmp);
			g.Clear(Color.WhiteSmoke);
			Rectangle bounds = new Rectangle(0, 0, 190, 80);

			// DrawRectangle reaches x+Width, so a 190-wide rectangle would put its right edge at
			// x=190, outside the bitmap; removing one pixel keeps the border on the last column
			// and row.
			bounds.Width -= 1;
			bounds.Height -= 1;

			Pen pen = new Pen(Color.Black);
			g.DrawRectangle(pen, bounds);
			pen.Dispose();
			pen = null;

			Rectangle rect = new Rectangle(10, 10, 190, 70);
			DrawInfos(g, rect);

			graphics.DrawImage(bmp, 0, 0);
			
			bmp.Dispose();
			g.Dispose();
		}
		#endregion

		private void SetDataSource(Wine wine)
		{
			m_wine = wine;
		}

		private void DrawInfos(Graphics g, Rectangle bounds)
		{
			SolidBrush brush = new SolidBrush(Color.Black);
			string str = string.Empty;

			// The first line joins year, reference and BestMin with spaces and skips the parts
			// that are zero or blank; for example, 2005, an empty reference and 2010 give "2005
			// 2010".
			if(m_wine.Year != 0) str = m_wine.Year.ToString();
			if(m_wine.Reference.Trim() != string.Empty) str += " " + m_wine.Reference;
			if(m_wine.BestMin != 0) str += " " + m_wine.BestMin.ToString();

			g.DrawString(str, this.Font, brush, bounds.X, bounds.Y);

			g.DrawString(m_wine.Name, this.Font, brush, bounds.X, bounds.Y + 16);

			string str2 = m_wine.Appellation.Name.Trim();

			if(str2 == string.Empty) str2 = "Sans Appellation";

			g.DrawString(str2, this.Font, brush, bounds.X, bounds.Y + 32);

			str = string.Empty;

			string str3 = m_wine.Country.Name;

			// Country, area and cepage are chained with " > ". If the area is empty the result is,
			// for example, "France > Merlot".
			if(str3 != string.Empty) str += str3 + " > ";

			str3 = m_wine.Area.Name;

			if(str3 != string.Empty) str += str3 + " > ";

			str3 = m_wine.Cepage.Name;

			if(str3 != string.Empty) str += str3;

			g.DrawString(str, this.Font, brush, bounds.X, bounds.Y + 48);			brush.Dispose();			brush = null;
		}
	}
}
