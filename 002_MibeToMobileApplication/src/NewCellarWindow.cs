/*
 * Adapts the NewCellar form to INewCellarWindow as a window that can only be shown as a dialog.
 * ShowDialog runs the form modally and, only on OK, copies its file name, linked flag and template
 * flag into fields that Path, CreateAsLinked and UseTemplate return. On any other result those
 * fields keep their earlier values, which start as null and false. Show, Close and OnCommand throw
 * NotSupportedException, and GetCommands returns null.
 */
using System;
using System.Windows.Forms;

using MibeTo.Mobile.Application.Layer;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Classe d'architecture de la fenêtre de création d'une cave
	/// </summary>
	public class NewCellarWindow : INewCellarWindow
	{
		private IApplication		m_application		= null;
		private string				m_path				= null;
		private bool				m_useTemplate		= false;
		private bool				m_createAsLinked	= false;
	
		internal NewCellarWindow(IApplication application)
		{
			m_application	= application;
		}

		#region Implementing IDialogWindow
		public WindowType Type
		{
			get
			{
                return WindowType.NewCellar;
			}
		}

		public string Caption
		{
			get
			{
				return "Assistant nouvelle cave";
			}
		}

		public event EventHandler CommandChange;
		/// <summary>
		/// Raises CommandChange only if a handler is attached; Fire_Close, FireActivate and
		/// FireLoad follow the same pattern.
		/// </summary>
		internal virtual void Fire_CommandChange() 
		{
			if (this.CommandChange != null) 
			{
				this.CommandChange(this, EventArgs.Empty);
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
			NewCellar n				= new NewCellar(m_application);
			DialogResult res		= n.ShowDialog();

			if (res == DialogResult.OK)
			{
				m_path				= n.FileName;
				m_createAsLinked	= n.CreateAsLinked;
				m_useTemplate		= n.UseTemplateFile;
			}

			// The form is disposed whatever the result, after its values have been read.
			n.Dispose();
			n						= null;

			return res;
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

		#region INewCellarWindow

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

		#region INewCellarWindow Members

		/// <summary>
		/// Null until a dialog has been confirmed with OK.
		/// </summary>
		public string Path
		{
			get
			{
				return m_path;
			}
		}

		public bool UseTemplate
		{
			get
			{
				return m_useTemplate;
			}
		}

		public bool CreateAsLinked
		{
			get
			{
				return m_createAsLinked;
			}
		}

		#endregion
	}
}
