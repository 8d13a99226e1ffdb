/*
 * Wraps the legend administration page as a modal window: ShowDialog builds a
 * Layer.AdminLegendPage over the stored application, shows it, then calls DeleteEvents, disposes
 * the page and returns its result. Show, Close and OnCommand throw NotSupportedException, so
 * callers must open this window through ShowDialog. The Fire_ methods raise the interface events,
 * and each checks for subscribers first.
 */
using System.Windows.Forms;

namespace MibeTo.Mobile.Application
{
	public class AdminLegendWindow:IAdminLegendWindow
	{
		public WindowType Type
		{
			get	{return WindowType.AdminLegends;}
		}

		private IApplication m_application = null;

		internal AdminLegendWindow(IApplication application)
		{
			m_application = application;
		}

		public string Caption
		{
			get	{return "__";}
		}

		public event System.EventHandler CommandChange;
		internal virtual void Fire_CommandChange()
		{
			if(CommandChange != null)
				CommandChange(this,System.EventArgs.Empty);
		}

		/// <summary>
		/// Returns null, not an empty array, so callers reading the commands must check for null.
		/// </summary>
		public WindowCommand[] GetCommands()
		{
			return null;
		}

		public DialogResult ShowDialog()
		{
			MibeTo.Mobile.Application.Layer.AdminLegendPage dlg = new Layer.AdminLegendPage(m_application);
			DialogResult result = dlg.ShowDialog();
			// Each call builds a fresh page and tears it down before returning, so nothing from
			// one dialog carries into the next; DeleteEvents is called while the page is still
			// undisposed.
			dlg.DeleteEvents();
			dlg.Dispose();
			dlg = null;
			return result;	
		}

		public event System.EventHandler _Close;
		internal virtual void Fire_Close()
		{
			if(_Close != null)
				_Close(this,System.EventArgs.Empty);
		}

		public event System.EventHandler Activate;
		internal virtual void FireActivate()
		{
			if(Activate != null)
				Activate(this,System.EventArgs.Empty);
		}

		public event System.EventHandler Load;
		internal virtual void FireLoad()
		{
			if(Load != null)
				Load(this,System.EventArgs.Empty);
		}

		public IApplication Application
		{get{return m_application;}}

		#region Non necessary IWindow

		public void Show()
		{
			throw new System.NotSupportedException();
		}

		public void Close()
		{
			throw new System.NotSupportedException();
		}

		public void OnCommand(byte command)
		{
			throw new System.NotSupportedException();
		}
		#endregion

	} // class AdminLegendWindow
}
