/*
 * Paints one rack item through a swappable IWinePreview. Setting the preview sizes the control to
 * the preview's GetSize, or to 1×1 when the preview is cleared. Setting a different Item triggers
 * a repaint. OnPaint draws only when there is a preview and a non-empty item, and otherwise clears
 * to BackColor.
 */
namespace MibeTo.Mobile.Application.Component
{
	public class WinePreviewContainer : System.Windows.Forms.Control
    {
		private MibeTo.Mobile.Application.IWinePreview m_preview = null;
		private MibeTo.Mobile.Framework.RackItem m_item = null;

		internal WinePreviewContainer()
		{
			
		}

		public MibeTo.Mobile.Application.IWinePreview WinePreview
		{
			get
			{
				return m_preview;
			}
			set
			{
				m_preview = value;

				if(m_preview != null)
				{
					this.Size = m_preview.GetSize();
				}
				else
				{
					this.Size = new System.Drawing.Size(1, 1);
				}
			}
		}

		public MibeTo.Mobile.Framework.RackItem Item
		{
			get
			{
				return m_item;
			}
			set
			{
				if(m_item != value)
				{
					m_item = value;

					this.Invalidate();
				}
			}
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			if(this.WinePreview != null && m_item != null && !m_item.IsEmpty)
			{
				this.WinePreview.Draw(e.Graphics, m_item);
			}
			else
			{
				e.Graphics.Clear(this.BackColor);
			}
		}

        /// <summary>
        /// Left empty so that OnPaint paints the whole surface, either through Draw or through
        /// Clear.
        /// </summary>
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent)
        {
            
        }
    }
}
