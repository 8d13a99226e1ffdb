/*
 * Shows one image centred in the control, shrinking it first if it does not fit. SetImage scales
 * an oversized image to the control's width (landscape or square) or height (portrait), keeping
 * its aspect ratio, and then repaints. OnPaint clears to BackColor and centres whatever image is
 * held. ClearImage disposes the image and drops it.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace MibeTo.Mobile.Application.Component
{
	/// <summary>
	/// Summary description for OCPicture.
	/// </summary>
	public class OCPicture : Control
	{
		private Image m_image=null;

		public OCPicture() : base()
		{
		}

		public void SetImage( Image image )
		{
			m_image=image;
			// Scaling applies only when the image is larger than the control in some dimension,
			// and image must be non-null. A 200×100 image in a 100×80 control becomes 100×50,
			// which OnPaint draws at y = 40 - 25 = 15.
			if( m_image.Width > base.Width || m_image.Height > base.Height )
			{
				if( m_image.Width >= m_image.Height )
				{
					Bitmap newimage=new Bitmap( base.Width, (int)((float)base.Width * (float)m_image.Height / m_image.Width) );
					Graphics gr=Graphics.FromImage( newimage );
					gr.DrawImage( m_image, new Rectangle(0, 0, newimage.Width, newimage.Height), new Rectangle(0, 0, m_image.Width, m_image.Height), GraphicsUnit.Pixel );
					m_image=newimage;
					gr.Dispose();
				}
				else if( m_image.Width < m_image.Height )
				{
					// Portrait case: a 60×120 image in the same 100×80 control becomes 40×80 and
					// is drawn at x = 50 - 20 = 30.
					Bitmap newimage=new Bitmap((int)((float)base.Height * (float)m_image.Width / m_image.Height), base.Height );
					Graphics gr=Graphics.FromImage( newimage );
					gr.DrawImage( m_image, new Rectangle(0, 0, newimage.Width, newimage.Height), new Rectangle(0, 0, m_image.Width, m_image.Height), GraphicsUnit.Pixel );
					m_image=newimage;
					gr.Dispose();
				}
			}
			base.Invalidate();
		}

		public void ClearImage()
		{
			// Disposes the held image, which is the caller's own object when SetImage did not need
			// to scale it.
			if( m_image!=null )
            {
                m_image.Dispose();
                m_image=null;
            }
		}
		
		protected override void OnPaint( PaintEventArgs e)
		{
			e.Graphics.Clear( base.BackColor );

			if( m_image!=null )
			{
				Rectangle rect=new Rectangle(0, 0, base.Width, base.Height );
				if( m_image.Width == base.Width && m_image.Height < base.Height )
				{
					e.Graphics.DrawImage( m_image, rect.X, base.Height / 2 - m_image.Height / 2 );
				}
				else if( m_image.Width == base.Width && m_image.Height== base.Height )
				{
					e.Graphics.DrawImage( m_image, rect.X, rect.Y );
				}
				else if( m_image.Width < base.Width && m_image.Height== base.Height )
				{
					e.Graphics.DrawImage( m_image, base.Width / 2 - m_image.Width / 2, rect.Y );
				}
				else
				{
					e.Graphics.DrawImage( m_image, rect.Width / 2 - m_image.Width / 2, rect.Height / 2 - m_image.Height / 2 );
				}
			}
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}
	}
}
