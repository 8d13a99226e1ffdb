/*
 * A wine preview in a 190×80 box with a gray title band holding year and name. Below it come three
 * lines: origin, appellation, and the drinking and best-before ranges. Draw paints into an
 * off-screen bitmap and copies it to the target at the origin. DrawInfos works on a copy of the
 * bounds and uses the wine that Draw stored just before.
 */
using System;
using System.Drawing;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
	public class WPNew1 : DefaultWinePreview
	{
		static Size SIZE = new Size(190, 80);
		Wine m_wine = null;
		Font TitleFont = new Font("Arial", 8.25f, FontStyle.Bold);

		internal WPNew1() : base("Nouveauté Beta 2", SIZE.Width, SIZE.Height)
		{
		}

		#region IWinePreview Members
		public override void Draw(Graphics graphics, RackItem item)
		{
			m_wine = item.Wine;

			Bitmap bmp = new Bitmap(SIZE.Width, SIZE.Height);
			Graphics g = Graphics.FromImage(bmp);
			g.Clear(Color.WhiteSmoke);

			Rectangle bounds = new Rectangle(0, 0, SIZE.Width, SIZE.Height);
			bounds.Width -= 1;
			bounds.Height -= 1;

			DrawInfos(g, bounds);

			// The border is drawn after DrawInfos so the gray title fill cannot cover its top and
			// side edges.
			using (Pen pen = new Pen(Color.Black))
			{
				g.DrawRectangle(pen, bounds);
			}

			graphics.DrawImage(bmp, 0, 0);
			
			bmp.Dispose();
			g.Dispose();
		}
		#endregion

		private void DrawInfos(Graphics g, Rectangle bounds)
		{
			// Rectangle is a struct, so this extra one-pixel shrink only affects the copy used for
			// the text layout.
			bounds.Width -= 1;
			bounds.Height -= 1;

			Rectangle rect = new Rectangle(bounds.X, bounds.Y, bounds.Width, 20);
			SolidBrush brush = new SolidBrush(Color.Black);

			using(Pen pen = new Pen(Color.Black))
			{
				g.DrawLine(pen, 0, 20, bounds.Width, 20);
			}

			using(SolidBrush brBack = new SolidBrush(Color.LightGray))
			{
				g.FillRectangle(brBack, rect);
			}
			
			string str = string.Empty;
			if(m_wine.Year != 0) str = str + m_wine.Year.ToString() + " - ";
			if(m_wine.Name.Trim() != string.Empty) 
			{
				str += m_wine.Name.Trim();
			}
			else 
			{
				str += "Vin sans nom";
			}
			// Titles longer than 25 characters are cut and end in "..."; for example, a
			// 30-character "2005 - ..." title is drawn as its first 25 characters plus "...", 28
			// characters in all.
			if(str.Length > 25) str = str.Substring(0, 25) + "...";

			rect.X += 4;
			rect.Y += 4;
			rect.Width -= 4;

			g.DrawString(str, TitleFont, brush, rect);

			rect = new Rectangle(bounds.X + 4, bounds.Y + 23, bounds.Width - 4, 16);
			System.Text.StringBuilder str2 = new System.Text.StringBuilder();
			string temp = m_wine.Country.Name.Trim();
			if(temp != null && temp != string.Empty) str2.Append(temp + " - ");
			temp = m_wine.Area.Name.Trim(); 
			if(temp != null && temp != string.Empty) str2.Append(temp + " - ");
			temp = m_wine.Cepage.Name.Trim();
			if(temp != null && temp != string.Empty) str2.Append(temp + " - ");

			temp = str2.ToString().Trim();
			// Every non-empty part adds " - ", so the last separator is removed: "France -
			// Bordeaux - " trims to "France - Bordeaux -", and the dash is dropped.
			if(temp.EndsWith("-")) temp = temp.Substring(0, temp.Length - 1);

			g.DrawString(temp, this.Font, brush, rect);
			
			rect = new Rectangle(bounds.X + 4, bounds.Y + 40, bounds.Width - 4, 16);
			g.DrawString(m_wine.Appellation.Name.Trim(), this.Font, brush, rect);

			rect = new Rectangle(bounds.X + 4, bounds.Y + 58, bounds.Width - 4, 16);
			temp = string.Empty;
			// Each range appears only when both of its ends are above zero. With both ranges set,
			// the line reads "Boire 2008 à 2012 - Ap. 2010 à 2011".
			if(m_wine.ConsumeMin > 0 && m_wine.ConsumeMax > 0)
			{
				temp = "Boire " + m_wine.ConsumeMin.ToString() + " à " + m_wine.ConsumeMax.ToString();
			}

			if(m_wine.BestMin > 0 && m_wine.BestMax > 0)
			{
				if(temp != string.Empty) temp += " - ";
				temp += "Ap. " + m_wine.BestMin.ToString() + " à " + m_wine.BestMax.ToString();
			}

			if(temp != string.Empty)
			{
				g.DrawString(temp, this.Font, brush, rect);
			}

			brush.Dispose();
		}
	}
}
