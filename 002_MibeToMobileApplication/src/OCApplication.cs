/*
 * Runs the mobile cellar application. Start builds every manager in a fixed order, hooks the
 * framework Application's cellar events, then blocks in the Windows Forms message loop until Quit
 * calls Exit. Framework events are passed on as this object's public events. Open and Close wrap
 * the framework call in internal begin and end events, so internal components can prepare and
 * refresh. Most members read fields that Start assigns, so they only work once Start has begun.
 * Quit closes the cellar, saves recent files and settings, tells the root kits to uninitialize and
 * raises ApplicationShutDown before it leaves the loop.
 */
using System;

using MibeTo.Mobile.Framework;
using MibeTo.Mobile.Application.Layer;

using System.Drawing;
using stdwin = System.Windows.Forms;

namespace MibeTo.Mobile.Application
{
	public class OCApplication : IApplication
	{
		private const string MSG_TITLE = "MibeTo";

		/// <summary>
		/// Folder passed to Start; ApplicationSettings is built from it, and Path returns it.
		/// </summary>
		private string m_workingDirectory = string.Empty;
		/// <summary>
		/// Framework application that owns the active cellar; the handlers below pass on its
		/// events, and it stays null until Start creates it.
		/// </summary>
		private MibeTo.Mobile.Framework.Application m_application = null;
		private ApplicationSettings m_appSettings = null;
		private WindowManager m_windows = null;
		private RootKitManager m_rootKits = null;
		private MainApp m_gui = null;
		private HostWindow m_hostWindow = null;
		private RecentFileManager m_recentFileManager = null;
		private MainMenuManager m_menuManager = null;
		private SettingsHelper m_settingsHelper = null;
		private CommandManager m_commands = null;
		private WinePreviewManager m_previewManager = null;
		private IDeviceManager deviceManager = null;

		private LegendManager m_legends = null;
		private CellarRendererManager m_rendererManager = null;

		#region Constructeur
		public OCApplication()
		{
		}
		#endregion

		#region Propriétés Internes
		internal WinePreviewManager WinePreviewManager
		{
			get { return m_previewManager; }
		}
		#endregion

		#region Propriétés Public
		/// <summary>
		/// Reads through the framework application, so it throws NullReferenceException if called
		/// before Start; Open and Close treat null here as no cellar open.
		/// </summary>
		public MibeTo.Mobile.Framework.Cellar ActiveCellar
		{
			get { return m_application.ActiveCellar; }
		}

		internal HostWindow HostWindow
		{
			get { return this.m_hostWindow; }
		}

		public IDeviceManager DeviceManager
		{
			get { return this.deviceManager; }
		}

		internal MainMenuManager MenuManager
		{
			get { return this.m_menuManager; }
		}

		internal MainApp Main
		{
			get { return m_gui; }
		}

		internal SettingsHelper Settings
		{
			get { return m_settingsHelper; }
		}

		public LegendManager Legends
		{
			get { return m_legends; }
		}
		#endregion

		#region LoadDeviceManager
		private void LoadDeviceManager()
		{
			deviceManager.Load();
		}
		#endregion

		#region Lancement de l'application
		/// <summary>
		/// Runs only once: later calls see m_gui set and return at once. MainApp must exist before
		/// the host window and the menu manager, because they take its HostWindowsControl and
		/// mainMenu. The framework events are subscribed before the message loop starts, so no
		/// cellar event is missed.
		/// </summary>
		public void Start(string workingDirectory)
		{
			if(m_gui == null)
			{
				m_workingDirectory = workingDirectory;
				m_appSettings = new ApplicationSettings(m_workingDirectory);

				this.deviceManager = new DeviceManager(this);
				LoadDeviceManager();

				m_recentFileManager = new RecentFileManager(this);
				m_recentFileManager.Load();

				m_gui = new MainApp(this);
				m_application = new MibeTo.Mobile.Framework.Application();

				m_windows = new WindowManager(this);
				m_hostWindow = new HostWindow(this, m_gui.HostWindowsControl);
				m_rootKits = new RootKitManager(this);
				m_menuManager = new MainMenuManager(this, m_gui.mainMenu);
				m_menuManager.Layout();

				m_legends = new LegendManager(this);
				m_settingsHelper = new SettingsHelper(this);

				m_rendererManager = new CellarRendererManager(this);
				m_rendererManager.Load();

				m_previewManager = new WinePreviewManager(this);
				m_previewManager.Load();

				this.m_commands = new CommandManager();
				CommandFactory.Register(this, this.m_commands);

				m_application.OpenCellar += new EventHandler(m_application_OpenCellar);
				m_application.CloseCellar += new EventHandler(m_application_CloseCellar);
				m_application.ReadOnlyChange += new EventHandler(m_application_ReadOnlyChange);
				m_application.MisMatchVersion += new MisMatchVersionEventHandler(m_application_MisMatchVersion);

				// Blocks until the message loop ends, so Start returns only after Exit in Quit or
				// when the form closes.
				stdwin.Application.Run(m_gui);
			}
		}
		#endregion

		#region Renderer
		/// <summary>
		/// Each caller gets its own clone of the selected renderer; the renderers shown clone into
		/// a fresh instance of the same type.
		/// </summary>
		public ICellarRenderer CreateCellarRenderer()
		{
			return (ICellarRenderer) m_rendererManager.Selected.Clone();
		}

		internal CellarRendererManager CellarRendererManager
		{
			get { return this.m_rendererManager; }
		}
		#endregion

		#region Gestion des derniers fichiers utilisés
		public RecentFileCollection RecentFiles
		{
			get { return m_recentFileManager.RecentFiles; }
		}
		#endregion

		#region Handle Framework
		private void m_application_OpenCellar(object sender, EventArgs e)
		{
			FireOpenCellar();
		}

		/// <summary>
		/// Shows a notice only when the cellar has become read-only, but passes the change on to
		/// subscribers in both directions.
		/// </summary>
		private void m_application_ReadOnlyChange(object sender, EventArgs e)
		{
			if(m_application.ActiveCellar.ReadOnly)
			{
				stdwin.MessageBox.Show("Cave entrée en mode <lecture seule>.", MSG_TITLE, stdwin.MessageBoxButtons.OK, stdwin.MessageBoxIcon.Asterisk, stdwin.MessageBoxDefaultButton.Button1);
			}

			FireReadOnlyChange();
		}

		private void m_application_CloseCellar(object sender, EventArgs e)
		{
			FireCloseCellar();
		}

		/// <summary>
		/// A version mismatch only warns the user; no public event is raised for it.
		/// </summary>
		private void m_application_MisMatchVersion(object sender, MisMatchVersionEventArgs e)
		{
			stdwin.MessageBox.Show("La version de la cave est différente de la version de l'application.", MSG_TITLE, stdwin.MessageBoxButtons.OK, stdwin.MessageBoxIcon.Exclamation, stdwin.MessageBoxDefaultButton.Button1);
		}
		#endregion

		#region Méthodes Publiques IApplication

		#region SetMainWindowText
		public void SetMainWindowText(string text)
		{
			m_gui.SetMainWindowText(text);
		}
		#endregion

		#region Quit
		/// <summary>
		/// Does nothing before Start. Close runs first, so an open cellar raises its close events
		/// before anything is saved. Then recent files and settings are saved, root kits are
		/// uninitialized, ApplicationShutDown is raised and the message loop is told to exit.
		/// </summary>
		public void Quit()
		{
			if(m_gui != null)
			{
				Close();
				m_recentFileManager.Save();
				m_appSettings.Save();
				m_rootKits.SendOnUnInitializeMessage();

				FireShutDown();

				stdwin.Application.Exit();
			}
		}
		#endregion

		#region AppSettings
		public ApplicationSettings AppSettings
		{
			get { return this.m_appSettings; }
		}
		#endregion

		#region SetCursor
		public void SetCursor(bool waitCursor)
		{
			if (waitCursor)
				stdwin.Cursor.Current = stdwin.Cursors.WaitCursor;
			else
				stdwin.Cursor.Current = stdwin.Cursors.Default;
		}
		#endregion

		#region ShowMessage
		public stdwin.DialogResult ShowMessage(string message, stdwin.MessageBoxIcon icon, stdwin.MessageBoxButtons buttons)
		{
			return stdwin.MessageBox.Show(message, MSG_TITLE, buttons, icon, stdwin.MessageBoxDefaultButton.Button1);
		}
		#endregion

		#region Open
		/// <summary>
		/// Any open cellar is closed first, even when the new path turns out to be missing or
		/// invalid. A missing file then does nothing more, while an unrecognized format shows a
		/// message. The path enters the recent list before the framework opens it, between the
		/// internal begin and end events.
		/// </summary>
		public void Open(string path)
		{
			if(this.ActiveCellar != null)
			{
				Close();
			}

			if(System.IO.File.Exists(path))
			{
				if(global::MibeTo.Mobile.Framework.Application.IsValidMibeToFile(path))
				{
					m_recentFileManager.RecentFiles.Add(path);

					FireInternalBeginOpenCellar();
					m_application.Open(path);
					FireInternalEndOpenCellar();
				}
				else
				{
					ShowMessage("Format de fichier non reconnu.", stdwin.MessageBoxIcon.Exclamation, stdwin.MessageBoxButtons.OK);
				}
			}
		}
		#endregion

		#region Close
		/// <summary>
		/// With no active cellar nothing is raised; otherwise the internal begin and end events
		/// wrap the framework close.
		/// </summary>
		public void Close()
		{
			if(this.ActiveCellar != null)
			{
				FireInternalBeginCloseCellar();
				m_application.Close();
				FireInternalEndCloseCellar();
			}
		}
		#endregion

		#region Méthodes
		#region ActiveWindow
		public IWindow ActiveWindow
		{
			get { return m_windows.ActiveWindow; }
		}
		#endregion

		#region Windows
		public WindowsCollection Windows
		{
			get { return m_windows.Windows; }
		}
		#endregion
		#endregion

		#region Evenements
		#region ActivateWindow
		public event WindowEventHandler ActivateWindow;

		/// <summary>
		/// Updates the title bar and re-registers the window's commands on the main form before it
		/// notifies outside subscribers.
		/// </summary>
		internal void FireActivateWindow(WindowEventArgs wea)
		{
			SetMainWindowText(wea.Window.Caption);
			ReRegisterWindowCommand(wea.Window);

			if (ActivateWindow != null) 
			{
				ActivateWindow(this, wea);
			}
		}

		internal void ReRegisterWindowCommand(IWindow window)
		{
			m_gui.RegisterUserCommands(window);
		}
		#endregion

		#region OpenCellar
		public event EventHandler OpenCellar;

		/// <summary>
		/// Like the other Fire methods, raises the event only when it has subscribers, with this
		/// object as sender and EventArgs.Empty.
		/// </summary>
		internal void FireOpenCellar()
		{
			if(OpenCellar != null)
			{
				OpenCellar(this, EventArgs.Empty);
			}
		}
		#endregion

		#region ReadOnlyCheckedChange
		public event EventHandler ReadOnlyChange;

		internal void FireReadOnlyChange()
		{
			if(ReadOnlyChange != null)
			{
				ReadOnlyChange(this, EventArgs.Empty);
			}
		}
		#endregion

		#region CloseCellar
		public event EventHandler CloseCellar;

		internal void FireCloseCellar()
		{
			if(CloseCellar != null)
			{
				CloseCellar(this, EventArgs.Empty);
			}
		}
		#endregion

		#region ApplicationStartUp
		internal void FireStartUp()
		{
			if(ApplicationStartUp != null)
			{
				ApplicationStartUp(this, EventArgs.Empty);
			}
		}

		public event EventHandler ApplicationStartUp;
		#endregion

		#region ApplicationShutDown
		public event EventHandler ApplicationShutDown;

		internal void FireShutDown()
		{
			if(ApplicationShutDown != null)
			{
				ApplicationShutDown(this, EventArgs.Empty);
			}
		}
		#endregion

		#region SipEnabledChanged
		/// <summary>
		/// Reads and writes the main form's sip1 control; the setter assigns only when the value
		/// differs.
		/// </summary>
		public bool SipEnabled
		{
			get { return this.m_gui.sip1.Enabled; }
			set 
			{ 
				if(this.m_gui.sip1.Enabled != value)
				{
					this.m_gui.sip1.Enabled = value;
				}
			}
		}

		public Rectangle GetSIPInfo()
		{
			return this.m_gui.sip1.Bounds;
		}

		public event EventHandler SipEnabledChanged;

		internal void FireSipEnabledChanged()
		{
			if(SipEnabledChanged != null)
			{
				SipEnabledChanged(this, EventArgs.Empty);
			}
		}
		#endregion
		#endregion
		#endregion

		#region Méthodes Internes
		public IWindow GetWindow(WindowType windowType, params object[] args)
		{
			return m_windows.Get(windowType, args);
		}
		#endregion

		#region Evénements Internes

		#region InternalBeginOpenCellar
		internal event EventHandler InternalBeginOpenCellar;

		internal void FireInternalBeginOpenCellar()
		{
			if(InternalBeginOpenCellar != null)
			{
				InternalBeginOpenCellar(this, EventArgs.Empty);
			}
		}
		#endregion

		#region InternalEndOpenCellar
		internal event EventHandler InternalEndOpenCellar;

		internal void FireInternalEndOpenCellar()
		{
			if(InternalEndOpenCellar != null)
			{
				InternalEndOpenCellar(this, EventArgs.Empty);
			}
		}
		#endregion

		#region InternalStartUp
		internal event EventHandler InternalStartUp;

		internal void FireInternalStartUp()
		{
			if(InternalStartUp != null)
			{
				InternalStartUp(this, EventArgs.Empty);
			}
		}
		#endregion

		#region FireApplicationInternalLoad
		/// <summary>
		/// Sends the root kits their initialize message, the counterpart of
		/// SendOnUnInitializeMessage in Quit.
		/// </summary>
		internal void FireApplicationInternalLoad()
		{
			this.m_rootKits.SendOnInitializeMessage();
		}
		#endregion

		#region Application
		internal MibeTo.Mobile.Framework.Application Application
		{
			get { return m_application; }
		}
		#endregion

		#region InternalBeforeCloseCellar
		internal event EventHandler InternalBeginCloseCellar;

		internal void FireInternalBeginCloseCellar()
		{
			if(InternalBeginCloseCellar != null)
			{
				InternalBeginCloseCellar(this, EventArgs.Empty);
			}
		}
		#endregion

		#region InternalAfterCloseCellar
		internal event EventHandler InternalEndCloseCellar;

		internal void FireInternalEndCloseCellar()
		{
			if(InternalEndCloseCellar != null)
			{
				InternalEndCloseCellar(this, EventArgs.Empty);
			}
		}
		#endregion
		#endregion

		#region Path
		public string Path
		{
			get { return m_workingDirectory; }
		}
		#endregion

		#region StopAnimate
		public void StopAnimate()
		{
			this.m_gui.StopAnimate();
		}
		#endregion

		#region Animate
		public void Animate(AnimationType animation)
		{
			this.m_gui.Animate(animation);
		}
		#endregion

		#region Commands
		public CommandManager Commands
		{
			get { return this.m_commands; }
		}
		#endregion

		#region WriteDebug
		/// <summary>
		/// Writes to EventLog2 with an 'App Debug ::' prefix and a line break before the message.
		/// </summary>
		public void WriteDebug(string message)
		{
			global::MibeTo.Mobile.Framework.EventLog2.Write("App Debug :: \n" + message);
		}
		#endregion

	}
}
