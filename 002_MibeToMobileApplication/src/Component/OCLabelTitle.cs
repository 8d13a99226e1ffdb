/*
 * A title label that paints like OCLabel, with an optional border and text vertically centred and
 * aligned by TextAlignment. It then draws a black line along the bottom pixel row. Unlike OCLabel,
 * it keeps ForeColor when disabled.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MibeTo.Mobile.Application.Component {
	public class OCLabelTitle : Control
	{
		private BorderStyle borderStyle=BorderStyle.None;
		private ContentAlignment textAlignment=ContentAlignment.TopLeft;

		private Font m_font = null;

		private string m_tag = null;

		public OCLabelTitle() : base()
		{
		}

		public BorderStyle BorderStyle
		{
			get
			{
				return borderStyle;
			}

			set
			{
				borderStyle=value;
			}
		}

		public ContentAlignment TextAlignment
		{
			get
			{
				return textAlignment;
			}

			set
			{
				textAlignment=value;
			}
		}

		public Font Font
		{
			get
			{
				return m_font;
			}

			set
			{
				m_font=value;
			}
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			Graphics g=pe.Graphics;
			Pen p=new Pen( System.Drawing.Color.Black );
			SolidBrush b=new SolidBrush( this.ForeColor );

			if( BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle )
			{
				g.DrawRectangle( p, 0, 0, this.Width - 1, this.Height - 1 );
			}
			else if( BorderStyle == System.Windows.Forms.BorderStyle.Fixed3D )
			{
				g.DrawRectangle( p, this.ClientRectangle );
			}

			// Text is centred vertically from the measured size, so a 24-pixel height with
			// 16-pixel text gives y=4. TopRight leaves a 2-pixel margin, and alignments other than
			// the three top ones draw no text.
			SizeF size = g.MeasureString( Text, m_font );

			switch( textAlignment )
			{
				case ContentAlignment.TopCenter:
				{
					g.DrawString( Text, m_font, b, ( this.Width - size.Width) / 2, ( this.Height - size.Height) / 2 );
					break;
				}
				case ContentAlignment.TopLeft:
				{
					g.DrawString( Text, m_font, b, 2, ( this.Height - size.Height) / 2);
					break;
				}
				case ContentAlignment.TopRight:
				{
					g.DrawString( Text, m_font, b, this.Width - size.Width - 2, ( this.Height - size.Height) / 2);
					break;
				}
			}

			// Underline across x=0 to Width-1 on the row y=Height-1, drawn with the same black pen
			// as the border.
			g.DrawLine( p, 0, this.Height-1, this.Width-1, this.Height-1 );

			p.Dispose();
			b.Dispose();

			base.OnPaint (pe);
		}

		public string Tag
		{
			get
			{
				return m_tag;
			}

			set
			{
				m_tag = value;
			}
		}

	}
}
