/*
 * Menu item tied to one IWinePreview, captioned with the preview's GetName and created checked;
 * WinePreview returns that preview.
 */
namespace MibeTo.Mobile.Application
{
	public class WinePreviewMenuItem : System.Windows.Forms.MenuItem
	{
		private MibeTo.Mobile.Application.IWinePreview m_preview = null;

		internal WinePreviewMenuItem(MibeTo.Mobile.Application.IWinePreview preview)
		{
			m_preview = preview;

			this.Text = preview.GetName();
			this.Checked = true;
		}

		public MibeTo.Mobile.Application.IWinePreview WinePreview
		{
			get
			{
				return m_preview;
			}
		}
	}
}
