using System;
using System.Windows.Forms;
using MibeTo.Mobile.Framework;
using MibeTo.Mobile.Application.Component;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Sync dialog window
	/// </summary>
	/// <remarks>
	/// Derived from IDialogWindow for all behavior avalaible in a dialog window.
	/// </remarks>
	public class SyncWindow : IDialogWindow
	{
		#region BaseObjectWindow implementation
		
		/// <summary>
		/// Dialog-only window. Show, Close and OnCommand throw, so callers must use ShowDialog.
		/// </summary>
		public WindowType Type { get {return WindowType.Sync;} }

		/// <summary>
		/// Window constructor
		/// </summary>
		/// <param name="application">Active application</param>
		internal SyncWindow(IApplication application)
		{
			m_application = application;
		}

		private IApplication m_application = null;

		/// <summary>
		/// Window caption
		/// </summary>
		public string Caption { get {return "__";} }

		/// <summary>
		/// These events are raised only through the internal Fire methods; none are called from
		/// this class.
		/// </summary>
		public event EventHandler CommandChange;
		internal virtual void Fire_CommandChange()
		{
			if (CommandChange != null)
			{
				CommandChange(this,EventArgs.Empty);
			}
		}

		/// <summary>
		/// Get the commands of the window
		/// </summary>
		/// <returns>Array of commands</returns>
		public WindowCommand[] GetCommands() {return null;}

		public DialogResult ShowDialog()
		{
			// A new page is built for every call. The result is read before the page is disposed.
			Layer.SyncPage2 page = new Layer.SyncPage2(m_application);
			DialogResult result = page.ShowDialog();
			page.Dispose();
			page = null;
			return result;
		}

		#endregion

		public event EventHandler _Close;
		internal virtual void Fire_Close()
		{
			if (_Close != null)
			{
				_Close(this,EventArgs.Empty);
			}
		}

		public event EventHandler Activate;
		internal virtual void FireActivate()
		{
			if (Activate != null)
			{
				Activate(this,EventArgs.Empty);
			}
		}

		public event EventHandler Load;
		internal virtual void FireLoad()
		{
			if (Load != null)
			{
				Load(this,EventArgs.Empty);
			}
		}

		/// <summary>
		/// Owner application
		/// </summary>
		public IApplication Application{	get{return m_application;}}

		#region Forbidden

		/// <summary>
		/// Not implemented. Not for dialog window.
		/// </summary>
		public void Show()
		{
			// Always throws; use ShowDialog.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Not implemented. Not for dialog window.
		/// </summary>
		/// <remarks>
		/// Use OnCommand(Command.Close) to close a dialog.
		/// </remarks>
		public void Close()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Invoke when user use a command in a command bar.
		/// </summary>
		/// <remarks>
		/// Not implemented. Not for dialog window. Control themself.
		/// </remarks>
		public void OnCommand(byte command)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
