/*
 * Builds the home tab page from two overlaid panels of clickable labels. One panel is meant for
 * when no cellar is open (new, recent, open, help) and the other for an open cellar (new wine,
 * search, views, administration). The constructor creates the tab page, builds the menu commands
 * and controls, registers the page and raises Load, then subscribes to application events and runs
 * the first layout pass. Cellar open and close events switch the visible panel and rebuild the
 * menu, and screen-size changes rerun the layout. Label clicks and menu commands both dispatch to
 * named entries of Application.Commands.
 */
using System;

namespace MibeTo.Mobile.Application
{
    public class HomeWindow : DefaultWindow
    {

        internal HomeWindow(IApplication application)
            : base(application)
        {
            // The tab page must exist before RegisterControls, which adds the root panel to it,
            // and before RegisterTabWindow hands it to the base class.
            m_window = new TabPageWindow(this);
            // Passes false because no handler can be attached to CommandChange while the
            // constructor is still running; which set is built depends on whether a cellar is
            // already active.
            RegisterCommands(false);
            RegisterControls();

            this.m_window.Text = "Accueil";
            RegisterTabWindow(m_window);
            // Load handlers run before this window subscribes to the application's cellar and
            // screen events.
            FireLoad();

            RegisterEvents();
            // Layout runs last, so the panels take their real size from the main form rather than
            // the Utility.AvailableSize used while building.
            SetControlLayout();
        }

        private TabPageWindow m_window = null;

        private WindowCommand[] commands = null;

        /// <summary>
        /// Overridden with an empty body, so a call to Close leaves the home page registered and
        /// skips the base UnRegister, the _Close event and Dispose.
        /// </summary>
        public override void Close()
        {
        }

        public override void Show()
        {
            base.Show();
            // The soft input panel is turned off each time the home page is shown; the page holds
            // labels only and no text input controls.
            Application.SipEnabled = false;
        }

        #region Gestion du layout
        private System.Windows.Forms.ContextMenu m_test = new System.Windows.Forms.ContextMenu();
        private System.Windows.Forms.Panel m_container = null;
        /// <summary>
        /// Both panels sit at y=20 under the title inside m_container and overlap; the cellar event
        /// handlers set their Visible flags to decide which one the user sees.
        /// </summary>
        private System.Windows.Forms.Panel m_containerCloseCellar = null;
        private System.Windows.Forms.Panel m_containerOpenCellar = null;

        /// <summary>
        /// Created only when recent files exist at construction, so it may stay null;
        /// Application_CloseCellar checks for that.
        /// </summary>
        private MibeTo.Mobile.Application.Component.OCLabel lblRecent = null;
        private System.Windows.Forms.Label lblAdminTitle = null;
        private System.Windows.Forms.Label lblTitle = null;
        private MibeTo.Mobile.Application.Component.OCLabel lblSearch = null;
        private MibeTo.Mobile.Application.Component.OCLabel lblNewWine = null;
        private MibeTo.Mobile.Application.Component.OCLabel lblViewCellar = null;
        private MibeTo.Mobile.Application.Component.OCLabel lblViewCellarList = null;
        private MibeTo.Mobile.Application.Component.OCLabel lblAdminRack = null;
        private MibeTo.Mobile.Application.Component.OCLabel lblAdminList = null;
        private MibeTo.Mobile.Application.Component.OCLabel lblType = null;

        /// <summary>
        /// Hooked to DeviceManager.ScreenSizeChanged, so a rotation or resize reruns the whole
        /// layout.
        /// </summary>
        private void OnScreenSizeChanged(object sender, EventArgs e)
        {
            SetControlLayout();
        }

        private void SetControlLayout()
        {
            DeviceOrientationType orientation = GetOrientationType();
            // The panel height comes from Main.GetContainerHeight rather than the full form
            // height, and the open and closed panels copy this size.
            m_container.Size = new System.Drawing.Size(((OCApplication)Application).Main.Width, ((OCApplication)Application).Main.GetContainerHeight());
            m_containerCloseCellar.Size = m_container.Size;
            m_containerOpenCellar.Size = m_container.Size;

            lblTitle.Width = m_container.Width;
            lblAdminTitle.Width = m_container.Width;
            // Invalidate repaints the admin title after its width change.
            lblAdminTitle.Invalidate();
            // Landscape uses two columns, with the second one starting at half the width plus 5.
            // On a 320-wide container, Search and the list view go to x=165, beside New wine and
            // the visual view. Rows then run: Search 0, both views 20, admin title 40, rack 60,
            // lists 80, mode label 100.
            if (orientation == DeviceOrientationType.Landscape)
            {
                lblSearch.Location = new System.Drawing.Point(m_container.Width / 2 + 5, lblNewWine.Top);
                // BringToFront keeps the right-column label above its left neighbour. That
                // neighbour was given the full panel width at creation and would otherwise cover
                // it.
                lblSearch.BringToFront();
                lblViewCellar.Location = new System.Drawing.Point(5, lblNewWine.Top + 20);
                lblViewCellarList.Location = new System.Drawing.Point(m_container.Width / 2 + 5, lblNewWine.Top + 20);
                lblViewCellarList.BringToFront();

                this.lblAdminTitle.Top = lblViewCellar.Top + 20;
                lblAdminRack.Top = this.lblAdminTitle.Top + 20;
                lblAdminList.Top = lblAdminRack.Top + 20;
                lblType.Top = lblAdminList.Top + 20;
                // The mode label is right-placed by hand, 130 pixels in from the right edge, for
                // example x=190 on a 320-wide container.
                lblType.Left = m_container.Width - 130;
            }
            else
            {
                // Portrait stacks a single column in 20-pixel steps from New wine at 0: Search 20,
                // visual view 40, list view 60, admin title 80, rack 100, lists 120, mode label
                // 140.
                lblSearch.Location = new System.Drawing.Point(5, lblNewWine.Top + 20);
                lblViewCellar.Location = new System.Drawing.Point(5, lblSearch.Top + 20);
                lblViewCellarList.Location = new System.Drawing.Point(5, lblViewCellar.Top + 20);

                this.lblAdminTitle.Top = lblViewCellarList.Top + 20;
                lblAdminRack.Top = this.lblAdminTitle.Top + 20;
                lblAdminList.Top = lblAdminRack.Top + 20;
                lblType.Top = lblAdminList.Top + 20;
                lblType.Left = m_container.Width - 130;
            }
        }
        #endregion

        #region Gestion des controles
        /// <summary>
        /// Builds the whole control tree once. The local i is the running y offset inside whichever
        /// panel is being filled, advancing 20 per label, so each 16-pixel-high label is followed
        /// by a 4-pixel gap.
        /// </summary>
        private void RegisterControls()
        {
            #region Container
            m_container = new System.Windows.Forms.Panel();
            // Utility.AvailableSize is only the starting size; SetControlLayout resizes the panels
            // afterwards.
            m_container.Size = Utility.AvailableSize;
            m_container.Location = new System.Drawing.Point(0, 0);
            m_window.Controls.Add(m_container);

            this.lblTitle = new System.Windows.Forms.Label();
            this.lblTitle.Text = "MibeTo Mobile - 1.0";
            this.lblTitle.Font = Utility.GetThemeFont();
            this.lblTitle.ForeColor = Utility.GetForeColor();
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Size = new System.Drawing.Size(m_container.Width, 16);
            m_container.Controls.Add(this.lblTitle);

            #region Cellar is Close
            m_containerCloseCellar = new System.Windows.Forms.Panel();
            m_containerCloseCellar.Size = Utility.AvailableSize;
            m_containerCloseCellar.Location = new System.Drawing.Point(0, 20); 
            m_container.Controls.Add(m_containerCloseCellar);

            // In the closed-cellar panel the offsets run 0, 20, 40 and 60 when the recent entry
            // exists, or 0, 20 and 40 without it.
            int i = 0;

            #region New
            MibeTo.Mobile.Application.Component.OCLabel lblNew = new MibeTo.Mobile.Application.Component.OCLabel();
            lblNew.Text = "> Assistant nouvelle cave";
            lblNew.Font = Utility.GetThemeFontRegular();
            lblNew.Location = new System.Drawing.Point(5, i);
            lblNew.Size = new System.Drawing.Size(m_containerCloseCellar.Width, 16);
            m_containerCloseCellar.Controls.Add(lblNew);
            lblNew.Click += new EventHandler(lblNew_Click);

            i += 20;
            #endregion //New

			#region Open Recent
			// Only the last entry of RecentFiles is offered, and its full path is kept in Tag for
			// lblRecent_Click.
			if (Application.RecentFiles.Count > 0)
			{
				lblRecent = new MibeTo.Mobile.Application.Component.OCLabel();
				lblRecent.Text = "> Ouvrir \"" + System.IO.Path.GetFileNameWithoutExtension(Application.RecentFiles[Application.RecentFiles.Count - 1].FilePath) + "\"";
				lblRecent.Font = Utility.GetThemeFontRegular();
				lblRecent.Location = new System.Drawing.Point(5, i);
				lblRecent.Size = new System.Drawing.Size(m_containerCloseCellar.Width, 16);
				m_containerCloseCellar.Controls.Add(lblRecent);
				lblRecent.Click += new EventHandler(lblRecent_Click);
				lblRecent.Tag = Application.RecentFiles[Application.RecentFiles.Count - 1].FilePath;

				i += 20;
			}
			#endregion //Open Recent



            #region Open
            MibeTo.Mobile.Application.Component.OCLabel lblOpen = new MibeTo.Mobile.Application.Component.OCLabel();
            lblOpen.Text = "> Ouvrir une cave...";
            lblOpen.Font = Utility.GetThemeFontRegular();
            lblOpen.Location = new System.Drawing.Point(5, i);
            lblOpen.Size = new System.Drawing.Size(m_containerCloseCellar.Width, 16);
            m_containerCloseCellar.Controls.Add(lblOpen);
            lblOpen.Click += new EventHandler(lblOpen_Click);

            i += 20;
            #endregion //Open

			#region Help
            MibeTo.Mobile.Application.Component.OCLabel lblHelp= new MibeTo.Mobile.Application.Component.OCLabel();
            lblHelp.Text = "> Centre d'aide et de support";
            lblHelp.Font = Utility.GetThemeFontRegular();
            lblHelp.Location = new System.Drawing.Point(5, i);
            lblHelp.Size = new System.Drawing.Size(m_containerCloseCellar.Width, 16);
            lblHelp.Enabled = true;
            lblHelp.Click += new EventHandler(lblHelp_Click);
            m_containerCloseCellar.Controls.Add(lblHelp);
            #endregion //Help
            #endregion //Cellar is Close

            #region Control show when cellar is opened
            m_containerOpenCellar = new System.Windows.Forms.Panel();
            m_containerOpenCellar.Size = Utility.AvailableSize;
            m_containerOpenCellar.Location = new System.Drawing.Point(0, 20);
            m_container.Controls.Add(m_containerOpenCellar);

            // The open-cellar panel restarts its offsets at 0.
            i = 0;

            #region New Wine
            lblNewWine = new MibeTo.Mobile.Application.Component.OCLabel();
            lblNewWine.Text = "> Nouveau vin";
            lblNewWine.Font = Utility.GetThemeFontRegular();
            lblNewWine.Location = new System.Drawing.Point(5, i);
            lblNewWine.Size = new System.Drawing.Size(m_containerOpenCellar.Width, 16);
            lblNewWine.Click += new EventHandler(lblNewWine_Click);
            m_containerOpenCellar.Controls.Add(lblNewWine);
            i += 20;
            #endregion //New Wine

            #region Search
            lblSearch = new MibeTo.Mobile.Application.Component.OCLabel();
            lblSearch.Text = "> Rechercher";
            lblSearch.Font = Utility.GetThemeFontRegular();
            lblSearch.Location = new System.Drawing.Point(5, i);
            lblSearch.Size = new System.Drawing.Size(m_containerOpenCellar.Width, 16);
            lblSearch.Click += new EventHandler(lblViewCellarList_Click);
            m_containerOpenCellar.Controls.Add(lblSearch);
            i += 20;
            #endregion //Search

            #region View cellar VUE
            lblViewCellar = new MibeTo.Mobile.Application.Component.OCLabel();
            lblViewCellar.Text = "> Ma cave - visuelle";
            lblViewCellar.Font = Utility.GetThemeFontRegular();
            lblViewCellar.Location = new System.Drawing.Point(5, i);
            lblViewCellar.Size = new System.Drawing.Size(m_containerOpenCellar.Width, 16);
            lblViewCellar.Click += new EventHandler(lblViewCellar_Click);
            m_containerOpenCellar.Controls.Add(lblViewCellar);

            i += 20;
            #endregion //View Celar VUE

            #region View cellar LISTE
            lblViewCellarList = new MibeTo.Mobile.Application.Component.OCLabel();
            lblViewCellarList.Text = "> Ma cave - liste";
            lblViewCellarList.Font = Utility.GetThemeFontRegular();
            lblViewCellarList.Location = new System.Drawing.Point(5, i);
            lblViewCellarList.Size = new System.Drawing.Size(m_containerOpenCellar.Width, 16);
            lblViewCellarList.Click += new EventHandler(lblViewCellarList_Click);
            m_containerOpenCellar.Controls.Add(lblViewCellarList);
            i += 20;
            #endregion //View Celar LISTE

            #region Admin
            this.lblAdminTitle = new System.Windows.Forms.Label();
            this.lblAdminTitle.Text = "Administration";
            this.lblAdminTitle.Font = Utility.GetThemeFont();
            this.lblAdminTitle.ForeColor = Utility.GetForeColor();
            this.lblAdminTitle.Location = new System.Drawing.Point(0, i);
            this.lblAdminTitle.Size = new System.Drawing.Size(m_container.Width, 16);
            m_containerOpenCellar.Controls.Add(this.lblAdminTitle);
            // The 22-pixel step leaves extra room under the heading; SetControlLayout later resets
            // the following rows to 20-pixel steps.
            i += 22;

            #region Multi-legend
            lblAdminRack = new MibeTo.Mobile.Application.Component.OCLabel();
            lblAdminRack.Text = "> Gérer les emplacements";
            lblAdminRack.Font = Utility.GetThemeFontRegular();
            lblAdminRack.Location = new System.Drawing.Point(5, i);
            lblAdminRack.Size = new System.Drawing.Size(m_containerOpenCellar.Width, 16);
            lblAdminRack.Click += new EventHandler(lblAdminRack_Click);
            m_containerOpenCellar.Controls.Add(lblAdminRack);
            i += 20;
            #endregion //Multi-legend

            #region Multi-list
            lblAdminList = new MibeTo.Mobile.Application.Component.OCLabel();
            lblAdminList.Text = "> Gérer les listes";
            lblAdminList.Font = Utility.GetThemeFontRegular();
            lblAdminList.Location = new System.Drawing.Point(5, i);
            lblAdminList.Size = new System.Drawing.Size(m_containerOpenCellar.Width, 16);
            lblAdminList.Click += new EventHandler(lblAdminList_Click);
            m_containerOpenCellar.Controls.Add(lblAdminList);
            i += 20;
            #endregion //Multi-list

			#region Type
			lblType = new MibeTo.Mobile.Application.Component.OCLabel();
            lblType.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            lblType.Font = Utility.GetThemeFontRegular();
            // Placed 120 pixels from the right edge in a 120-wide box with right-aligned text, so
            // the text ends at the panel edge; the text itself is only filled in when a cellar
            // opens.
            lblType.Location = new System.Drawing.Point(m_containerOpenCellar.Width - 120, i);
            lblType.Size = new System.Drawing.Size(120, 16);
            m_containerOpenCellar.Controls.Add(lblType);
            #endregion

            #endregion

			#endregion
			#endregion
        }
        #endregion

        #region Gestion des commandes

        /// <summary>
        /// Rebuilds the three-entry menu for the current state: Help, New wine and My cellar while
        /// a cellar is active, otherwise Help, New cellar and Open. When fireEvent is true,
        /// CommandChange tells subscribers that GetCommands now returns a new array.
        /// </summary>
        private void RegisterCommands(bool fireEvent)
        {
            if (Application.ActiveCellar != null)
            {
                commands = new WindowCommand[3];
                commands[0] = new WindowCommand((byte)MibeTo.Mobile.Framework.MenuCommandType.Help,WindowCommandType.Help);
                commands[1] = new WindowCommand((byte)MibeTo.Mobile.Framework.MenuCommandType.NewWine,WindowCommandType.NewWine);
                commands[2] = new WindowCommand((byte)MibeTo.Mobile.Framework.MenuCommandType.MyCellar,WindowCommandType.MyCellar);
            }
            else
            {
                commands = new WindowCommand[3];
                commands[0] = new WindowCommand((byte)MibeTo.Mobile.Framework.MenuCommandType.Help,WindowCommandType.Help);
                commands[1] = new WindowCommand((byte)MibeTo.Mobile.Framework.MenuCommandType.NewCellar,WindowCommandType.NewCellar);
                commands[2] = new WindowCommand((byte)MibeTo.Mobile.Framework.MenuCommandType.MibeTo,WindowCommandType.Open);
            }
            if (fireEvent)
                Fire_CommandChange();
        }
        #endregion

        #region RegisterEvents
        private void RegisterEvents()
        {
            // OpenCellar and CloseCellar switch the panels, while the internal end-of-close event
            // is where the closed-state menu gets rebuilt.
            Application.OpenCellar += new EventHandler(Application_OpenCellar);
            Application.CloseCellar += new EventHandler(Application_CloseCellar);
            ((OCApplication)Application).InternalEndCloseCellar += new EventHandler(HomeWindow_InternalEndCloseCellar);

            Application.DeviceManager.ScreenSizeChanged += new EventHandler(OnScreenSizeChanged);
        }
        #endregion

        #region Membres de IWindow

        public override WindowType Type
        {
            get
            {
                return WindowType.Home;
            }
        }

        public override string Caption
        {
            get
            {
                return "Page d'accueil";
            }
        }

        public override WindowCommand[] GetCommands()
        {
            return commands;
        }

        /// <summary>
        /// Maps the menu byte back to a named command. MyCellar runs NewRackCommand, the same as
        /// the visual-view label, and unmatched bytes fall through to the base no-op.
        /// </summary>
        public override void OnCommand(byte command)
        {
            if (command == (byte)MibeTo.Mobile.Framework.MenuCommandType.NewCellar)
            {
                Application.Commands["NewCommand"].Execute();
            }
            else if (command == (byte)MibeTo.Mobile.Framework.MenuCommandType.MibeTo)
            {
                Application.Commands["OpenCommand"].Execute();
            }
            else if (command == (byte)MibeTo.Mobile.Framework.MenuCommandType.Help)
            {
                ExecuteHelp();
            }
            else if (command == (byte)MibeTo.Mobile.Framework.MenuCommandType.NewWine)
            {
                Application.Commands["NewWineCommand"].Execute();
            }
            else if (command == (byte)MibeTo.Mobile.Framework.MenuCommandType.MyCellar)
            {
                Application.Commands["NewRackCommand"].Execute();
            }
            base.OnCommand(command);
        }

        /// <summary>
        /// Launches the help page in iexplore from the application path. Any exception is caught
        /// and treated as a failed start, so a false return and an exception both end in the same
        /// warning.
        /// </summary>
        private void ExecuteHelp()
        {
            bool executed = false;
            try
            {
                executed = Utility.CreateProcess("iexplore", Application.Path + "helpmobile.htm", new ProcessInfo());
            }
            catch { executed = false; }

            if (!executed)
                Application.ShowMessage("Impossible de lancer un shell sur le fichier helpmobile.htm.", System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxButtons.OK);
        }
        #endregion

        #region Gestion des events
        private void Application_OpenCellar(object sender, EventArgs e)
        {
            m_containerOpenCellar.Visible = true;
            m_containerCloseCellar.Visible = false;

            // The mode label shows whether the cellar is linked. Rack administration is disabled
            // for a linked cellar, matching the check inside ShowAdminRackWindowCommand.
            lblType.Text = "Mode : " + (Application.ActiveCellar.Linked ? "lié" : "autonome");

            if (Application.ActiveCellar.Linked)
            {
                this.lblAdminRack.Enabled = false;
            }
            else
            {
                this.lblAdminRack.Enabled = true;
            }

            // Passing true raises CommandChange, so the menu switches to the open-cellar entries.
            RegisterCommands(true);
        }

        private void Application_CloseCellar(object sender, EventArgs e)
        {
			// Refreshes the recent entry from the last element of RecentFiles at close time; the
			// label only exists if that list was non-empty at construction.
			if (lblRecent != null)
			{
				lblRecent.Tag = Application.RecentFiles[Application.RecentFiles.Count - 1].FilePath;
				lblRecent.Text = "> Ouvrir \"" + System.IO.Path.GetFileNameWithoutExtension(Application.RecentFiles[Application.RecentFiles.Count - 1].FilePath) + "\"";
			}
            // The menu is not rebuilt here. That happens in HomeWindow_InternalEndCloseCellar,
            // when RegisterCommands reads ActiveCellar again once the application signals that the
            // close has ended.
            m_containerOpenCellar.Visible = false;
            m_containerCloseCellar.Visible = true;
        }

        private void lblOpen_Click(object sender, EventArgs e)
        {
            Application.Commands["OpenCommand"].Execute();
        }

        private void lblNew_Click(object sender, EventArgs e)
        {
            Application.Commands["NewCommand"].Execute();
        }

        private void lblRecent_Click(object sender, EventArgs e)
        {
            // Opens the path stored in Tag directly, without going through the close-confirmation
            // dialog of OpenCommand.
            Application.Open(((MibeTo.Mobile.Application.Component.OCLabel)sender).Tag);
        }

        private void lblNewWine_Click(object sender, EventArgs e)
        {
            Application.Commands["NewWineCommand"].Execute();
        }

        private void HomeWindow_InternalEndCloseCellar(object sender, EventArgs e)
        {
            RegisterCommands(true);
        }

        private void lblViewCellarList_Click(object sender, EventArgs e)
        {
            Application.Commands["GridCommand"].Execute();
        }

        private void lblViewCellar_Click(object sender, EventArgs e)
        {
            Application.Commands["NewRackCommand"].Execute();
        }

        private void lblAdminList_Click(object sender, EventArgs e)
        {
            Application.Commands["AdminListCommand"].Execute();
        }

        private void lblAdminRack_Click(object sender, EventArgs e)
        {
            Application.Commands["AdminRackCommand"].Execute();
        }

        private void lblSync_Click(object sender, EventArgs e)
        {
            Application.Commands["ShowSyncCommand"].Execute();
        }

        private void lblHelp_Click(object sender, EventArgs e)
        {
            ExecuteHelp();
        }
        #endregion

    }
}
