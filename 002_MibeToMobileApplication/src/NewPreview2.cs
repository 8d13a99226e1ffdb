/*
 * Draws a 240x320 summary card for a rack item's wine with the same header, origin lines and
 * four-field grid as the 240x240 preview. A rule closes off the grid, and a box below it holds the
 * wine's comment. Draw paints the card on an off-screen bitmap of the full size, outlines it and
 * copies it to the target at (0, 0), while DrawInfos places every element at fixed pixel offsets.
 */
using System;
using System.Drawing;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// Summary description for NewPreview2.
    /// </summary>
    public class NewPreview2 : DefaultWinePreview
    {
        private static Size SIZE = new Size(240, 320);
        private static Size ImageSize = new Size(125, 200);

        private Wine m_wine = null;
        private Font TitleFont = new Font("Tahoma", 8.25f, FontStyle.Bold);
        private Font TitleFont2 = new Font("Tahoma", 8.25f, FontStyle.Bold);
        private Font DefaultFont = new Font("Tahoma", 8.25f, FontStyle.Regular);
        private Pen m_blackPen = new Pen(Color.Black);

        public NewPreview2()
            : base("Nouveauté 1.0 (240 * 320)", SIZE.Width, SIZE.Height)
        {
        }

        /// <summary>
        /// Finalization disposes the fonts and pen once each, nulling the fields as it goes.
        /// </summary>
        ~NewPreview2()
        {
            if (TitleFont != null)
            {
                TitleFont.Dispose();
                TitleFont = null;
            }
            if (TitleFont2 != null)
            {
                TitleFont2.Dispose();
                TitleFont2 = null;
            }
            if (DefaultFont != null)
            {
                DefaultFont.Dispose();
                DefaultFont = null;
            }
            if (m_blackPen != null)
            {
                m_blackPen.Dispose();
                m_blackPen = null;
            }
        }

        public override void Draw(Graphics graphics, RackItem item)
        {
            // The wine is kept in a field because DrawInfos reads it from there, not from the
            // item.
            if (m_wine != item.Wine)
            {
                m_wine = item.Wine;
            }

            // Painting onto the bitmap and copying it with one DrawImage call hands the target the
            // finished card. The bitmap and its Graphics are disposed afterwards.
            Bitmap map = new Bitmap(SIZE.Width, SIZE.Height);
            Graphics mapGraphics = Graphics.FromImage(map);

            mapGraphics.Clear(Color.WhiteSmoke);

            DrawInfos(mapGraphics, new Rectangle(0, 0, SIZE.Width, SIZE.Height));

            Rectangle rect = new Rectangle(0, 0, SIZE.Width - 1, SIZE.Height - 1);
            mapGraphics.DrawRectangle(m_blackPen, rect);

            graphics.DrawImage(map, 0, 0);

            mapGraphics.Dispose();
            map.Dispose();
        }

        private void DrawInfos(Graphics g, Rectangle bounds)
        {
            // Bounds become 239x319. The header band is 18 px tall, the name box is 199 px wide,
            // and the year sits to the right of the divider at x 199.
            bounds.Width -= 1;
            bounds.Height -= 1;

            Rectangle rect = new Rectangle(bounds.X, bounds.Y, bounds.Width, 18);

            SolidBrush blackBrush = new SolidBrush(Color.Black);


            using (Pen blackPen = new Pen(Color.Black))
                g.DrawLine(blackPen, bounds.X, rect.Height, bounds.X + bounds.Width, rect.Height);

            SolidBrush colorBrush = new SolidBrush(Utility.GetWineColor(m_wine));

            g.FillRectangle(colorBrush, rect);

            string text = string.Empty;
            // A name that is blank after trimming is replaced by the fixed placeholder text.
            if (m_wine.Name.Trim() != string.Empty)
                text += m_wine.Name.Trim();
            else
                text += "Vin sans nom";

            rect.X += 6;
            rect.Width -= 46;

            Rectangle nameRect = new Rectangle(2, 2, bounds.Width - 40, rect.Height);
            g.DrawString(text, TitleFont2, blackBrush, nameRect);

            rect.X -= 6;
            rect.Width += 6;

            g.DrawLine(m_blackPen, bounds.X + bounds.Width - 40, 0, bounds.X + bounds.Width - 40, rect.Height);

            if (m_wine.Year > 0)
            {
                g.DrawString(m_wine.Year.ToString(), TitleFont2, blackBrush, bounds.X + bounds.Width - 40 + 5, bounds.Y + 2);
            }

            // The appellation, origin and owner lines sit at y 23, 39 and 55, each 16 px tall and
            // starting at x 6.
            Rectangle _rect = new Rectangle(bounds.X + 6, bounds.Y + rect.Height + 5, bounds.Width, 16);
            g.DrawString(m_wine.Appellation.Name, TitleFont2, blackBrush, _rect);

            _rect.Y += 16;


            System.Text.StringBuilder ssb = new System.Text.StringBuilder();
            string theText = m_wine.Country.Name.Trim();
            if (theText != null && theText != String.Empty)
            {
                ssb.Append(theText + " - ");
            }

            theText = m_wine.Area.Name.Trim();
            if (theText != null && theText != String.Empty)
            {
                ssb.Append(theText + " - ");
            }

            // The text joined with " - " is trimmed and its last dash cut, so "Italy - Tuscany - "
            // ends as "Italy - Tuscany ". With no names the line is empty.
            theText = ssb.ToString().Trim();
            if (theText.EndsWith("-"))
                theText = theText.Substring(0, theText.Length - 1);

            g.DrawString(theText, DefaultFont, blackBrush, _rect);
            _rect.Y += 16;
            g.DrawString(m_wine.Owner.Name.Trim(), DefaultFont, blackBrush, _rect);

            g.DrawLine(m_blackPen, bounds.X, _rect.Bottom + 2, bounds.Right, _rect.Bottom + 2);

            // middle is 6 + 239 / 2 + 6 = 131. The divider runs from y 73 to y 107, where it meets
            // the rule drawn under the grid.
            int middle = _rect.X + (_rect.Width / 2) + 6;
            g.DrawLine(m_blackPen, middle, _rect.Bottom + 2, middle, _rect.Bottom + 36);

            _rect.Y += 20;

            theText = "A boire : ";
            g.DrawString(theText, DefaultFont, blackBrush, _rect);

            // A drinking window prints only for a positive minimum, as "min-max" when the maximum
            // is positive too, so 4 and 10 give "4-10".
            if (m_wine.ConsumeMin > 0)
            {
                theText = m_wine.ConsumeMin.ToString();
                if (m_wine.ConsumeMax > 0)
                    theText += "-" + m_wine.ConsumeMax.ToString();
                g.DrawString(theText, DefaultFont, blackBrush, _rect.Left + 50, _rect.Top);
            }

            // The right column starts at x 6 + 131 = 137, with the price value at x 197. The next
            // row moves to y 91 and back to x 6.
            _rect.X += middle;

            theText = "Estimation : ";
            g.DrawString(theText, DefaultFont, blackBrush, _rect);

            if (m_wine.EvaluatePrice > 0.0f)
            {
                theText = m_wine.EvaluatePrice.ToString() + " €";
                g.DrawString(theText, TitleFont, blackBrush, _rect.Left + 60, _rect.Top);
            }

            _rect.Y += 16;
            _rect.X -= middle;

            theText = "Apogée : ";
            g.DrawString(theText, DefaultFont, blackBrush, _rect);

            if (m_wine.BestMin > 0)
            {
                theText = m_wine.BestMin.ToString();
                if (m_wine.BestMax > 0)
                    theText += "-" + m_wine.BestMax.ToString();
                g.DrawString(theText, DefaultFont, blackBrush, _rect.Left + 50, _rect.Top);
            }

            _rect.X += middle;

            theText = "Stock : ";
            g.DrawString(theText, DefaultFont, blackBrush, _rect);

            // Stock is the bottle count when ManualManagement is set, otherwise the number of the
            // wine's rack items. The padded spaces shift it right of x 185.
            int stock = (m_wine.ManualManagement) ? m_wine.Bottles : m_wine.RackItems.Count;
            theText = "       " + stock.ToString();
            g.DrawString(theText, TitleFont, blackBrush, _rect.Left + 48, _rect.Top);

            // The grid's second row ends at y 107, where this rule closes it.
            g.DrawLine(m_blackPen, bounds.X, _rect.Bottom, bounds.Right, _rect.Bottom);

            // Returning to x 6 and moving down 24 px puts the comment box at y 115, 239 px wide
            // and 48 px tall. DrawString wraps the text inside that rectangle and clips whatever
            // does not fit.
            _rect.X -= middle;
            _rect.Y += 24;
            _rect.Height = 48;

            g.DrawString(m_wine.Comment, DefaultFont, blackBrush, _rect);

            blackBrush.Dispose();
            colorBrush.Dispose();
        }
    }
}
