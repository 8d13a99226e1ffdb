namespace MibeTo.Mobile.Application
{
	public class WinePreviewMenuItem : System.Windows.Forms.MenuItem
	{
		private MibeTo.Mobile.Application.Component.IWinePreview m_preview = null;

		internal WinePreviewMenuItem(MibeTo.Mobile.Application.Component.IWinePreview preview)
		{
			m_preview = preview;

			this.Text = preview.GetName();
			this.Checked = true;
		}

		public MibeTo.Mobile.Application.Component.IWinePreview WinePreview
		{
			get
			{
				return m_preview;
			}
		}
	}
}
