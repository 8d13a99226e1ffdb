/*
 * Wraps an OpenFileDialog limited to .ocm files behind IOpenCellarWindow. ShowDialog shows the
 * picker, stores the chosen path in FileName only on OK, then disposes the dialog and returns its
 * result. Show, Close and OnCommand throw NotSupportedException, GetCommands returns null, and the
 * Fire methods raise their events only when handlers are attached.
 */
using System;
using System.Windows.Forms;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Classe d'architecture de la fenêtre Ouverture de cave
	/// </summary>
	public class OpenCellarWindow : IOpenCellarWindow
	{
		private IApplication		m_application		= null;
		/// <summary>
		/// Null until a file has been picked and confirmed; a cancelled dialog keeps the previous
		/// value.
		/// </summary>
		private string				m_fileName			= null;
	
		internal OpenCellarWindow(IApplication application)
		{
			m_application	= application;
		}

		#region Implementing IDialogWindow
		public WindowType Type
		{
			get
			{
                return WindowType.MibeTo;
			}
		}

		public string Caption
		{
			get
			{
				return "Ouverture de cave";
			}
		}

		public string FileName
		{
			get
			{
				return m_fileName;
			}
		}

		public WindowCommand[] GetCommands()
		{
			return null;
		}

		/// <summary>
		/// Afficher la fenêtre
		/// </summary>
		/// <returns></returns>
		public DialogResult ShowDialog()
		{
			OpenFileDialog o	= new OpenFileDialog();

			// Only .ocm files are listed, under the label given before the pipe.
			o.Filter			= "Fichiers MibeTo Mobile (*.ocm)|*.ocm";
			DialogResult res	= o.ShowDialog();

			if (res == DialogResult.OK)
				m_fileName		= o.FileName;

			// The dialog is disposed after FileName has been read, whatever the result.
			o.Dispose();
			o					= null;

			return res;
		}

		public event System.EventHandler CommandChange;
		internal virtual void Fire_CommandChange() 
		{
			if (this.CommandChange != null) 
			{
				this.CommandChange(this, new System.EventArgs());
			}
		}

		public event System.EventHandler _Close;
		internal virtual void Fire_Close() 
		{
			if (this._Close != null) 
			{
				this._Close(this, new System.EventArgs());
			}
		}
		public event System.EventHandler Activate;
		internal virtual void FireActivate() 
		{
			if (this.Activate != null) 
			{
				this.Activate(this, new System.EventArgs());
			}
		}
		public event System.EventHandler Load;
		internal virtual void FireLoad() 
		{
			if (this.Load != null) 
			{
				this.Load(this, new System.EventArgs());
			}
		}
		#endregion

		#region IOpenCellarWindow

		public IApplication Application
		{
			get
			{
				return m_application;
			}
		}

		/// <summary>
		/// Show() throws an exception here. Use ShowDialog() instead
		/// </summary>
		public void Show()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Close() throws an exception here. Use DialogResult instead
		/// </summary>
		public void Close()
		{
			throw new NotSupportedException();
		}

		public void OnCommand(byte command)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
