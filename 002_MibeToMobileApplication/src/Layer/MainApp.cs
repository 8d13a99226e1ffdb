/*
 * Hosts the application's main borderless form: a title label, up to four command buttons and a
 * close image across the top, a separator line, a panel holding the TabControl where other windows
 * are displayed, and a centred 64x64 animation box. RegisterUserCommands maps the active window's
 * commands onto the buttons, and a click passes the button's Tag back to that window's OnCommand.
 * The first activation raises the application's load and startup events. Resizing and input-panel
 * changes recompute the container height and notify the application. The constructor must run
 * InitializeComponent before InitializeCommandButtons, which uses lblTitle, cmdClose and the
 * container controls.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using MibeTo.Mobile.Application.Component;

namespace MibeTo.Mobile.Application.Layer
{
	/// <summary>
	/// Classe principale de la fenêtre principale de l'application. C'est ici que seront affichées les autres fenêtre via les Panel.
	/// </summary>
	public class MainApp : System.Windows.Forms.Form
	{
		#region Windows API
		/// <summary>
		/// Native screen-metrics call from coredll.dll, used by PrimaryMonitorSize with index 0 for
		/// screen width and index 1 for screen height.
		/// </summary>
		[DllImport("coredll.dll", EntryPoint = "GetSystemMetrics", SetLastError = true)]
		private static extern int GetSystemMetrics(int nIndex);
		#endregion
				
		#region Containers Controls
				
		#region Champs privés
		private IApplication m_application = null;
		/// <summary>
		/// Set on the first OnActivated so the load and startup events are raised once, even though
		/// the form is activated many times.
		/// </summary>
		private bool m_isActivate = false;
		#endregion

		#region Propriétés
		internal TabControl HostWindowsControl
		{
			get { return tabHostControl; }
		}
		#endregion
		#endregion
		
		#region Command Button

		#region Command Button Const
		/// <summary>
		/// Le nombre de commandes max pour chaque fenêtre
		/// </summary>
		private const int MAX_COMMANDS = 4;
		#endregion

		#region Command Button Fields

		/// <summary>
		/// Liste des commandes utilisateurs possibles
		/// </summary>
		private ArrayList commands = new ArrayList();

		#endregion

		#region Command Button Evenements
		/// <summary>
		/// L'utilisateur clic sur un bouton de commande
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CommandClick(Object sender, EventArgs e)
		{
			// The cast holds because CommandClick is attached only to the four CommandButtons in
			// InitializeCommandButtons.
			CommandButton button = (CommandButton)sender;


			IWindow current = m_application.ActiveWindow;

			if (current != null)
			{
				// Tag holds the command Uid as a string, set by RegisterUserCommand, and is parsed
				// back to a byte, so a Uid above 255 would throw on conversion.
				current.OnCommand(Convert.ToByte(button.Tag));
			}

			current = null;
		}
		#endregion

		#region Command Button initialisation
		/// <summary>
		/// Initialisation des boutons de commande
		/// </summary>
		private void InitializeCommandButtons()
		{
			cmdUser1 = new CommandButton();
			cmdUser2 = new CommandButton();
			cmdUser3 = new CommandButton();
			cmdUser4 = new CommandButton();

			// 
			// cmdUser1
			// 
			cmdUser1.Location = new Point(196, 8);
			cmdUser1.Size = new Size(16, 16);

			// 
			// cmdUser2
			// 
			cmdUser2.Location = new Point(176, 8);
			cmdUser2.Size = new Size(16, 16);

			// 
			// cmdUser3
			// 
			cmdUser3.Location = new Point(156, 8);
			cmdUser3.Size = new Size(16, 16);

			// 
			// cmdUser4
			// 
			cmdUser4.Location = new Point(136, 8);
			cmdUser4.Size = new Size(16, 16);

			Controls.Add(cmdUser4);
			Controls.Add(cmdUser3);
			Controls.Add(cmdUser2);
			Controls.Add(cmdUser1);

			// List order decides the mapping: command index 0 goes to cmdUser1, which sits nearest
			// the close button, and each later index sits 20 pixels further left.
			commands.Add(cmdUser1);
			commands.Add(cmdUser2);
			commands.Add(cmdUser3);
			commands.Add(cmdUser4);


			cmdUser1.Click += new EventHandler(CommandClick);
			cmdUser2.Click += new EventHandler(CommandClick);
			cmdUser3.Click += new EventHandler(CommandClick);
			cmdUser4.Click += new EventHandler(CommandClick);

			// Cache toutes les commandes
			HideCommands();

			// Initialisations diverse
			cmdClose.Image = AppHelper.GetImage("close.gif");
			cmdClose.Click += new EventHandler(cmdClose_Click);

			// The separator sits 18 pixels below the title label, so at y = 26 with the label at y
			// = 8, and takes the colour copied from the title in the constructor.
			line = new Line();
			line.Size = new Size(Width, 1);
			line.Location = new Point(0, lblTitle.Location.Y + 18);
			line.BackColor = Utility.LineColor;
			Controls.Add(line);
			line.BringToFront();

			// Must run after line is created, because SetControlLayout sets line.Width.
			SetControlLayout();
		}

		private void SetControlLayout()
		{
			// The container height depends on orientation, and the TabControl's display rectangle
			// is published through Utility.AvailableSize for the hosted windows to size against.
			panelContainer.Size = new Size(Width, GetContainerHeight());
			tabHostControl.Size = panelContainer.Size;
			Utility.AvailableSize = tabHostControl.DisplayRectangle.Size;
			int width = Width;
			
			// Right-anchored row, for example with width 240: close at x 220, then cmdUser1 to
			// cmdUser4 at 200, 180, 160 and 140.
			cmdClose.Location = new Point(width - 20, 8);
			cmdUser1.Location = new Point(width - 40, 8);
			cmdUser2.Location = new Point(width - 60, 8);
			cmdUser3.Location = new Point(width - 80, 8);
			cmdUser4.Location = new Point(width - 100, 8);

			line.Width = Width;
		}

		private void HideCommands()
		{
			for (int i = 0; i < commands.Count; i++)
			{
				((CommandButton)commands[i]).Visible = false;
			}
		}
		#endregion	

		#region Command Button DesignerCode
		/// <summary>
		/// Bouton de commande 1
		/// </summary>
		private CommandButton cmdUser1;
		/// <summary>
		/// Bouton de commande 2
		/// </summary>
		private CommandButton cmdUser2;
		/// <summary>
		/// Bouton de commande 3
		/// </summary>
		private CommandButton cmdUser3;
		/// <summary>
		/// Bouton de commande 4
		/// </summary>
		private CommandButton cmdUser4;
		#endregion
		
		#region Command Button Methods

		/// <summary>
		/// Enregistre les commandes utilisateur dans la barre de titre
		/// </summary>
		/// <param name="window"></param>
		internal void RegisterUserCommands(IWindow window)
		{
			// Clears the previous window's buttons first, so a window with fewer commands leaves
			// no stale buttons visible.
			HideCommands();

			// Ferme ou annule
			if (cmdClose.Image != null) cmdClose.Image.Dispose();

			// HomeWindow gets the "close_d" image and every other window gets the normal one; a
			// null window also gets the normal one.
			if (window is HomeWindow)
				cmdClose.Image = AppHelper.GetImage("close_d.gif");
			else
				cmdClose.Image = AppHelper.GetImage("close.gif");
			

			if (window != null)
			{
				// This local array hides the field of the same name; RegisterUserCommand still
				// indexes the button list field.
				WindowCommand[] commands = window.GetCommands();
				if (commands != null)
				{
					if (commands.Length > 0)
					{
						// On affiche que les MAX_COMMANDS premiers bouton (normalement rien d'autre est présent
						// étant donné que les affichages cela se décide en cours de développement)
						for (int i = 0; i < commands.Length && i < MAX_COMMANDS; i++)
						{
							// Only the first MAX_COMMANDS (4) entries get a button; any extras are
							// silently ignored.
							RegisterUserCommand(commands[i], i);
						}
					}
				}
			}
		}

		/// <summary>
		/// Enregistre un commande spécifique
		/// </summary>
		/// <param name="command"></param>
		/// <param name="commandIndex"></param>
		private void RegisterUserCommand(WindowCommand command, int commandIndex)
		{
			// commandIndex must be below 4, the size of the button list; the caller's loop bound
			// guarantees this.
			CommandButton button = (CommandButton)commands[commandIndex];

			button.Tag = command.Uid.ToString();
			button.Image = m_imageUtil.GetCommandImage(command.CommandType);

			button.Visible = true;
		}

		#endregion
		
		#endregion

		#region Constructeur
		/// <summary>
		/// Constructeur
		/// </summary>
		public MainApp(IApplication application)
		{				
			InitializeComponent();
			// The title's colour is stored before InitializeCommandButtons, which colours the
			// separator line with Utility.LineColor.
			Utility.LineColor = lblTitle.ForeColor;

			Resize += new EventHandler(MainApp_Resize);

			// Must be set before the first click or activation, since both dereference
			// m_application.
			m_application = application;

			InitializeCommandButtons();

			BuildAnimationControl();
		}

		#endregion

		#region Dispose
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#endregion

		#region Animation

		#region Animation Fields

		private Panel m_animationControl = null;
		private PictureBox m_animatePicture = null;

		#endregion
		
		#region Animation Methodes

		/// <summary>
		/// Construit le contrôle d'animation
		/// </summary>
		private void BuildAnimationControl()
		{
			m_animationControl = new Panel();
			m_animationControl.Size = new Size(64, 64);
			// Centres the 64x64 box: with a 240x320 form it lands at (88, 128).
			m_animationControl.Location = new Point(Width/2 - 32, Height/2 - 32);

			m_animatePicture = new PictureBox();
			m_animatePicture.Location = new Point(0, 0);
			m_animatePicture.Size = new Size(64,64);
			
			m_animationControl.Controls.Add(m_animatePicture);
			
			Controls.Add(m_animationControl);

			// Kept hidden until Animate shows it; StopAnimate hides it again.
			m_animationControl.Visible = false;
		}

		/// <summary>
		/// Arrête l'animation en cours
		/// </summary>
		internal void StopAnimate()
		{
			if (m_animationControl.Visible)
			{
				m_animationControl.Visible = false;
			}
		}

		/// <summary>
		/// Démarre l'animation
		/// </summary>
		/// <param name="animation"></param>
		internal void Animate(AnimationType animation)
		{	
			// The previous animation frame image is disposed before a new one is loaded.
			if (m_animatePicture.Image != null) 
				m_animatePicture.Image.Dispose();

			EnsureAnimateControlPosition();

			// The file name comes from the enum's integer value, so value 2 loads
			// "Animation.2.gif".
			m_animatePicture.Image = AppHelper.GetImage("Animation." + Convert.ToInt32(animation).ToString() + ".gif");
			
			if (!m_animationControl.Visible)
				m_animationControl.Visible = true;

			m_animationControl.BringToFront();

			// Pumps pending messages so the box is drawn at once, even if the caller goes on with
			// blocking work on the UI thread.
			System.Windows.Forms.Application.DoEvents();
		}

		private void EnsureAnimateControlPosition()
		{
			if (sip1.Enabled)													
			{
				// When the input panel is enabled, the box is centred in the space above it:
				// height 320 with a panel 80 high gives y = (320 - 80) / 2 - 32 = 88.
				m_animationControl.Location = new Point(Width/2 - 32, (Height - sip1.Bounds.Height) / 2 - 32);
			}
			else															
			{
				m_animationControl.Location = new Point(Width/2 - 32, Height/2 - 32);
			}
		}		

		#endregion
		
		#endregion

		#region Titre principal

		/// <summary>
		/// Permet de modifier le titre de la forme principale
		/// </summary>
		/// <param name="text"></param>
		internal void SetMainWindowText(string text)
		{
			lblTitle.Text = text;
		}

		#endregion
		
		#region Désigner Code
		private System.Windows.Forms.TabControl tabHostControl;
		private System.Windows.Forms.Panel panelContainer;
		private System.Windows.Forms.MenuItem menuItem1;
		internal System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.PictureBox cmdClose;
		#region Titre fenêtre principal
		private System.Windows.Forms.Label lblTitle;
		#endregion
		#endregion

		#region InitializeComponent
		private void InitializeComponent()
		{
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.lblTitle = new System.Windows.Forms.Label();
			this.panelContainer = new System.Windows.Forms.Panel();
			this.tabHostControl = new System.Windows.Forms.TabControl();
			this.cmdClose = new System.Windows.Forms.PictureBox();
			this.sip1 = new Microsoft.WindowsCE.Forms.InputPanel();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.menuItem1);
			// 
			// menuItem1
			// 
			this.menuItem1.MenuItems.Add(this.menuItem2);
			this.menuItem1.Text = "Fichier";
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "Quitter";
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblTitle.ForeColor = System.Drawing.Color.DarkBlue;
			this.lblTitle.Location = new System.Drawing.Point(0, 8);
			this.lblTitle.Size = new System.Drawing.Size(136, 16);
			this.lblTitle.Text = "Titre de la fenetre ";
			// 
			// panelContainer
			// 
			this.panelContainer.BackColor = System.Drawing.Color.LightGray;
			this.panelContainer.Controls.Add(this.tabHostControl);
			this.panelContainer.Location = new System.Drawing.Point(0, 32);
			this.panelContainer.Size = new System.Drawing.Size(240, 240);
			// 
			// tabHostControl
			// 
			this.tabHostControl.SelectedIndex = 0;
			this.tabHostControl.Size = new System.Drawing.Size(240, 240);
			// 
			// cmdClose
			// 
			this.cmdClose.Location = new System.Drawing.Point(218, 8);
			this.cmdClose.Size = new System.Drawing.Size(16, 16);
			// 
			// sip1
			// 
			this.sip1.EnabledChanged += new System.EventHandler(this.sip_changed);
			// 
			// MainApp
			// 
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Controls.Add(this.cmdClose);
			this.Controls.Add(this.panelContainer);
			this.Controls.Add(this.lblTitle);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.Menu = this.mainMenu;
			this.Text = "MibeTo";

		}
		#endregion
		internal Microsoft.WindowsCE.Forms.InputPanel sip1;


		#region Méthodes temporaires de tests
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			m_application.ActiveWindow.Close();
		}

		private void button1_Click(object sender, EventArgs e)
		{
		}
		#endregion

		#region Windows API métodes

		public static System.Drawing.Size PrimaryMonitorSize
		{
			get
			{
				// Reads the physical screen size on each access; nothing is cached.
				return new System.Drawing.Size(GetSystemMetrics(0), GetSystemMetrics(1));
			}
		}

		#endregion		

		#region Activation de la fenêtre
		/// <summary>
		/// Personnalisation de l'activation
		/// </summary>
		/// <param name="e"></param>
		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			// The cast to OCApplication assumes the concrete application type; both events fire
			// only on the first activation.
			if (!m_isActivate)
			{
				m_isActivate = true;
				((OCApplication)m_application).FireApplicationInternalLoad();
				((OCApplication)m_application).FireStartUp();
			}

			// Runs on every activation, because the input panel may have changed while the form
			// was inactive.
			EnsureSipChanged();
		}
		#endregion

		#region Bouton de fermeture
		/// <summary>
		/// Evénement de fermeture de l'application
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cmdClose_Click(object sender, EventArgs e)
		{
			// Closes only the active window; with no active window, the click does nothing.
			if (m_application.ActiveWindow != null)
			{
				m_application.ActiveWindow.Close();
			}
		}
		#endregion

		#region Size
		/// <summary>
		/// Taille de la fenêtre principale
		/// </summary>
		public new Size Size
		{
			// Hides Form.Size but only forwards to it, so there is no extra behaviour.
			get	{ return base.Size; }

			set	{ base.Size = value; }
		}
		#endregion	
	
		#region SIP
		internal int GetContainerHeight()
		{
			// Portrait, where height is greater than width, gets 240 pixels and anything else gets
			// 156; a square screen counts as landscape.
			if (Height > Width)
				return 240;
			else
				return 156;
		}

		private void sip_changed(object sender, EventArgs e)
		{
			SipChanged();
		}

		private void EnsureSipChanged()
		{
			if (sip1.Enabled)										
			{
				// SipChanged is called only when the current height differs from the expected one,
				// so repeated activations raise no redundant SipEnabledChanged events.
				if (this.tabHostControl.Height != GetContainerHeight() - sip1.Bounds.Height) 
				{ 
					SipChanged();
				}
			}
			else													
			{
				if (!(sip1.Enabled) && this.tabHostControl.Height != GetContainerHeight())
				{ 
					SipChanged();
				}
			}
		}

		private void SipChanged()
		{
			// Shows the busy cursor while the height changes and listeners react, then restores
			// it.
			m_application.SetCursor(true);

			if (this.sip1.Enabled)										
				this.tabHostControl.Height = GetContainerHeight() - sip1.Bounds.Height;
			else														
				this.tabHostControl.Height = GetContainerHeight();

			((OCApplication)m_application).FireSipEnabledChanged();

			m_application.SetCursor(false);
		}
		#endregion

		#region Resize
		private void MainApp_Resize(object sender, EventArgs e)
		{
			SetControlLayout();

			// Layout is always updated, but device notification is skipped when the application
			// has no device manager.
			DeviceManager dm = (DeviceManager)m_application.DeviceManager;

			if (dm != null)
			{
				m_application.SetCursor(true);
				System.Windows.Forms.Application.DoEvents();
				// The DoEvents calls before and after let the form repaint around the device
				// manager's screen-size handling.
				dm.OnScreenSizeChanged();
				System.Windows.Forms.Application.DoEvents();
				m_application.SetCursor(false);
			}
		}
		#endregion
		
		#region Image utilitaire
		/// <summary>
		/// Utilitaire pour récupérer les images avec une mise en cache.
		/// </summary>
		private CommandImageUtility m_imageUtil = new CommandImageUtility();
		#endregion

		private Line line = null;


	}
}
