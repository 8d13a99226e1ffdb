/*
 * Menu item that holds an ICellarRenderer and shows its GetName() text, so a click handler can
 * read the chosen renderer back.
 */
using System.Windows.Forms;

namespace MibeTo.Mobile.Application.Component
{
	public class CellarRendererMenuItem : MenuItem
	{
		private ICellarRenderer m_renderer = null;

		internal CellarRendererMenuItem(ICellarRenderer renderer)
		{
			m_renderer = renderer;
			
			base.Text = renderer.GetName();
		}

		#region Properties

		#region Renderer
		public ICellarRenderer Renderer
		{
			get{return m_renderer;}
		}
		#endregion

		#endregion
	}
}
