/*
 * Shows the active cellar's racks as a tab page: a combo box lists them, and a viewer panel draws
 * the selected one. The constructor runs in a fixed order: commands, controls and events are
 * built, then a rack spy is registered with the cellar, the tab is registered and Load fires. Spy
 * inserts and updates reload the list. Choosing a rack moves the Change subscription to that rack
 * and passes it to the viewer. When the cellar has no racks, an orange label replaces the viewer
 * and runs the rack admin command. Close undoes the event and spy registrations.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MibeTo.Mobile.Framework;
using MibeTo.Mobile.Application.Component;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Window to show racks
	/// </summary>
	public class RackWindow : DefaultWindow, IRackWindow
	{
		#region BaseObjectWindow implementation

    /// <summary>
    /// Tab page that hosts every control; Dispose sets it to null so a later Dispose skips the
    /// disposal block.
    /// </summary>
    private TabPageWindow m_window = null;
    private WindowCommand[] commands = null;

		/// <summary>
		/// Window constructor
		/// </summary>
		/// <param name="application">Active application</param>
		internal RackWindow(IApplication application, Rack rack) : base(application)
		{
      // Must exist before RegisterControls, which adds every control to it.
      m_window = new TabPageWindow(this);
      
		  m_rack = rack;
      RegisterCommands();
		  RegisterControls();
      RegisterEvents();
		  m_window.Text = Caption;

		  // The spy stays registered until UnRegisterEvents removes it on Close.
		  application.ActiveCellar.RegisterSpy(m_rackSpy);
      
      m_rackSpy.Change += new EventHandler(m_rackSpy_Change);
      
      RegisterTabWindow(m_window);

      FireLoad();
		}

    /// <summary>
    /// Delete actions are ignored here; only inserts and updates reload the list.
    /// </summary>
    private void m_rackSpy_Change(object sender, EventArgs e)
    {
      // Chemin le plus rapide lors de l'ajout d'un emplacement.
      // et lors d'un renommage : la liste affiche le nouveau nom.
      if (m_rackSpy.Action == ActionType.Insert || m_rackSpy.Action == ActionType.Update)
      {
        // LoadRacks(true) detaches the selection handler while it refills the list. The selection
        // set below runs after the handler is reattached, so it does reach the viewer.
        LoadRacks(true);
        if (cmbRackList.SelectedIndex < 0 && cmbRackList.Items.Count > 0)
        {
          cmbRackList.SelectedIndex = 0;
        }
      }
    }

		#endregion

    #region IRackWindow Members

    /// <summary>
    /// Selected rack
    /// </summary>
    public Rack Rack 
    { 
      get
      {
        // SelectedIndex is -1 when nothing is selected, so this returns null in that case.
        if (cmbRackList.SelectedIndex > -1)
        {
          return (Rack)cmbRackList.Items[cmbRackList.SelectedIndex];
        }
        else
        {
          return null;
        }
      }
      set
      {
        // Matching is by SystemUID, not by reference, so a Rack instance obtained elsewhere still
        // finds its list entry.
        if (value != null)
        {
          for(int i = 0;i < cmbRackList.Items.Count;i++)
          {
            if (((Rack)cmbRackList.Items[i]).SystemUID == value.SystemUID)
            {
              cmbRackList.SelectedIndex = i;
              break;
            }
          }
        }
          
        // A null or unmatched value falls back to the first item only when nothing is selected
        // yet; otherwise the current selection stays.
        if (cmbRackList.SelectedIndex == -1 && cmbRackList.Items.Count > 0)
        {
          cmbRackList.SelectedIndex = 0;
        } 
      }
    }

		/// <summary>
		/// Force redraw
		/// </summary>
		public void Invalidate()
		{
  	  // Passes the current selection to the viewer again, which is null when the list has no
  	  // selection.
  	  m_viewer.SetDatasource(Rack);
		}

		#endregion

		private void RegisterEvents()
		{
			this.Application.SipEnabledChanged += new EventHandler(Application_SipEnabledChanged);
      this.Application.DeviceManager.ScreenSizeChanged += new EventHandler(OnScreenSizeChanged);
		}

    private void UnRegisterEvents()
    {
      // Removing a new delegate works because delegates compare equal when their target and method
      // match.
      this.Application.SipEnabledChanged -= new EventHandler(Application_SipEnabledChanged);
      this.Application.DeviceManager.ScreenSizeChanged -= new EventHandler(OnScreenSizeChanged);
      if (m_oldRack != null)
      {
        m_oldRack.Change -= new EventHandler(Rack_Change);
      }
      
      this.Application.ActiveCellar.UnRegisterSpy(m_rackSpy);
    }

    public void SetWinePreview(IWinePreview preview)
    {
      m_viewer.SetWinePreview(preview);
    }

    RackViewerPanel m_viewer = null;

    #region Darty GUI
		private void RegisterControls()
		{
      // Paired with StopAnimate at the end, so the build animation covers the whole control setup.
      this.Application.Animate(AnimationType.Build);
			
      #region GUI

      Label lbl = new Label();
      
      lbl.Location = new Point(0,2);
      lbl.Text = "Emplacement :";
      lbl.Size = new Size(70,16);
      lbl.Font = Utility.GetThemeFontRegular();

      cmbRackList.Location = new Point(70,0);
      // The combo fills the width left after the label; for an available width of 240, it is 170
      // wide at x = 70.
      cmbRackList.Size = new Size(Utility.AvailableSize.Width - 70,30);
      cmbRackList.Font = Utility.GetThemeFontRegular();

      line = new Line();
      line.BackColor = Color.Black;
      line.Location = new Point(0,23);
      line.Size = new Size(Utility.AvailableSize.Width,1);

      m_viewer = new RackViewerPanel(this.Application);
      m_viewer.Location = new Point(0,25);
      m_viewer.Size = new Size(Utility.AvailableSize.Width,150);

      m_viewer.SetWinePreview(((OCApplication)this.Application).WinePreviewManager.Selected);

      m_adminRack = new OCLabel();
      m_adminRack.Visible = false;
      m_adminRack.Font = Utility.GetThemeFontUnderline();
      m_adminRack.ForeColor = Color.Orange;
      m_adminRack.Text = "Il n'existe pas d'emplacement dans votre\ncave. Pour en créer un cliquez-ici.";
      m_adminRack.Size = new Size(200,32);
      // LoadRacks moves this label again, using the main window size, whenever it becomes visible.
      m_adminRack.Location = new Point(Utility.AvailableSize.Width / 2 - 110, Utility.AvailableSize.Width / 2 - 32); 
      m_adminRack.Click += new EventHandler(m_adminRack_Click);

      #endregion

      m_window.Controls.Add(line);
      m_window.Controls.Add(cmbRackList);
      m_window.Controls.Add(m_viewer);
      m_window.Controls.Add(lbl);
      m_window.Controls.Add(m_adminRack);

			// Attached before the first LoadRacks(false), so any selection made during the initial
			// load reaches the handler.
			cmbRackList.SelectedIndexChanged += new EventHandler(cmbRackList_SelectedIndexChanged);

      LoadRacks(false);

			EnsureControlsVisible();
      this.Application.StopAnimate();
		}

    /// <summary>
    /// With manageEvent true, restoring the old selection is silent. For example, if the rack at
    /// index 2 was selected, Clear drops the selection and the loop sets index 2 again without
    /// rewiring or redrawing.
    /// </summary>
    private void LoadRacks(bool manageEvent)
    {
      if (manageEvent)
      {
        cmbRackList.SelectedIndexChanged -= new EventHandler(cmbRackList_SelectedIndexChanged);
      }

      // The selection is captured before Clear, which empties the list and loses it.
      Rack tmpRack = Rack;
      cmbRackList.Items.Clear();
      ObjectCollection coll = this.Application.ActiveCellar.GetCollection((ushort)ObjectType.Rack);

      if (coll != null)
      {
        for(int i = 0;i < coll.Count;i++)
        {
          cmbRackList.Items.Add(coll[i]);
          if (tmpRack != null && tmpRack.SystemUID == coll[i].SystemUID)
          {
            cmbRackList.SelectedIndex = i;
          }
        }
      }

      // No rack.
      if (cmbRackList.Items.Count == 0)
      {
        m_adminRack.Visible = true;
        Size mainSize = ((OCApplication)this.Application).Main.Size;
        // The label is centred on the main window; a 240 x 268 window gives (10, 102).
        m_adminRack.Location = new Point(mainSize.Width / 2 - 110, mainSize.Height / 2 - 32); 
        
        m_adminRack.BringToFront();
        m_viewer.Visible = false;
      }
      else
      {
        m_adminRack.Visible = false;
        m_adminRack.SendToBack();
        // When racks exist, the viewer is shown again and the admin label is hidden behind the
        // other controls.
        if (!m_viewer.Visible)
        {
          m_viewer.Visible = true;
        }
      } 

      if (manageEvent)
      {
        cmbRackList.SelectedIndexChanged += new EventHandler(cmbRackList_SelectedIndexChanged);
      }
    }   
		/// <summary>
		/// Relase window objects
		/// </summary>
		protected override void Dispose()

		{
			if (m_window != null)
			{
				// The busy cursor covers disposal of the tab page.
				this.Application.SetCursor(true);				
				m_window.Dispose();
        m_window = null;
				this.Application.SetCursor(false);
			}
			
			base.Dispose ();
		}

		#endregion
		#region Events

		private void Application_SipEnabledChanged(object sender,EventArgs e)
		{
			EnsureControlsVisible(); 
		}

		private void EnsureControlsVisible()
		{
			// Widths follow the main window; a width of 240 gives a combo 160 wide.
			line.Width = ((OCApplication)this.Application).Main.Width;
      cmbRackList.Width = line.Width - 80;
      if (this.Application.SipEnabled)
      {
        // While the input panel is shown, the viewer loses Constant.SIP_HEIGHT from its height.
        m_viewer.Size = new Size(line.Width,GetAvailableHeight() - Constant.SIP_HEIGHT);
        return;
      }
      m_viewer.Size = new Size(line.Width,GetAvailableHeight());
		}

		private int GetAvailableHeight()
		{
			// For a container height of 268, this returns 219.
			return ((OCApplication)this.Application).Main.GetContainerHeight() - 49;
		}

		#endregion

    #region Add
    
    /// <summary>
		/// Create commands
		/// </summary>
		private void RegisterCommands()
		{
			// Linked cellars get three commands with no Delete. The IDs 28, 29, 30 and 40 are the
			// ones OnCommand handles.
			bool linked = this.Application.ActiveCellar.Linked;
			if (linked)
			{
        commands = new WindowCommand[3];
			}
			else
			{
        commands = new WindowCommand[4];
			}
      
      commands[0] = new WindowCommand(28,WindowCommandType.Refresh);
      commands[1] = new WindowCommand(29,WindowCommandType.AdminRack);
      commands[2] = new WindowCommand(30,WindowCommandType.ZoomZoom);

			if (!linked)
			{
        commands[3] = new WindowCommand(40,WindowCommandType.Delete);
			}
		}

		/// <summary>
		/// Windows window type. Rack.
		/// </summary>
		public override WindowType Type { get { return WindowType.Rack; } }

		/// <summary>
		/// The collection name.
		/// </summary>
		public override string Caption
		{
			get 
			{
				return "Ma cave";
			}
		}

		/// <summary>
		/// Close the window
		/// </summary>
		public override void Close()
		{
      UnRegisterEvents();
      m_viewer.Clear();

 			// Destroy controls, events ne need because the window object
			// control themself.
			base.Close();
		}

		public override WindowCommand[] GetCommands() {return commands;}

		/// <summary>
		/// Execute a command sent by the user.
		/// </summary>
		/// <param name="command">Command sended by user</param>
		public override void OnCommand(byte command)
		{
      // Every branch ends up passing the command to base.OnCommand as well.
      if (command == 28)
      {
        LoadRacks(true);
      }
      else if (command == 29)
      {
        this.Application.Commands["AdminRackCommand"].Execute();
      }
      else if (command == 30)
      {
        EnsureContextMenuCreated();

        // The zoom menu opens at the current mouse position over the main window.
        m_menu.Show(((OCApplication)this.Application).Main,System.Windows.Forms.Control.MousePosition);
      }
      else if (command == 40)
      {
        Rack rack = Rack;
        if (rack == null)
        {
          return;
        }
        // A rack that still holds bottles cannot be deleted; the user is told and nothing changes.
        if (!rack.Empty)
        {
          this.Application.ShowMessage("Vous devez supprimer les bouteilles présentes sur l'emplacement.",MessageBoxIcon.Information,MessageBoxButtons.OK);
          return;
        }
        if (this.Application.ShowMessage("Etes vous-sur de vouloir supprimer l'emplacement ?",MessageBoxIcon.Question,MessageBoxButtons.YesNo) == DialogResult.Yes)
        {
          this.Application.SetCursor(true);
          // DoEvents lets the busy cursor paint before the delete runs.
          System.Windows.Forms.Application.DoEvents();
          rack.Delete();
          LoadRacks(true);
          // The deleted rack no longer matches, so the reload leaves no selection; the first
          // remaining rack is then selected.
          if (cmbRackList.SelectedIndex == -1 && cmbRackList.Items.Count > 0)
          {
            cmbRackList.SelectedIndex = 0;
          } 
          System.Windows.Forms.Application.DoEvents();
          this.Application.SetCursor(false);
        }
      }
			base.OnCommand (command);
		}

    private void EnsureContextMenuCreated()
    {
      if (m_menu == null)
      {
        m_menu = new ContextMenu();
        MenuItem item = new MenuItem();
        item.Text = "Zoom";
        // The disabled "Zoom" item serves only as a title for the menu.
        item.Enabled = false;
        m_menu.MenuItems.Add(item);

        mnuSmall = new MenuItem();
        mnuSmall.Text = "Petit";
        mnuSmall.Click += new EventHandler(mnuSmall_Click);
        m_menu.MenuItems.Add(mnuSmall);

        mnuNormal = new MenuItem();
        mnuNormal.Text = "Normal";
        mnuNormal.Click += new EventHandler(mnuNormal_Click);
        m_menu.MenuItems.Add(mnuNormal);

        mnuLarge = new MenuItem();
        mnuLarge.Text = "Large";
        mnuLarge.Click += new EventHandler(mnuLarge_Click);
        m_menu.MenuItems.Add(mnuLarge);
      }

      // Every check is cleared each time the menu opens, so only the item for the current SizeMode
      // ends up checked.
      for(int i = 0;i < m_menu.MenuItems.Count;i++)
      {
        if (m_menu.MenuItems[i].Checked)
        {
          m_menu.MenuItems[i].Checked = false;
        }
      }
      RackSizeMode size = ((OCApplication) this.Application).Settings.SizeMode;
      
      if (size == RackSizeMode.Large)
      {
        mnuLarge.Checked = true;
      }
      else if (size == RackSizeMode.Normal)
      {
        mnuNormal.Checked = true;
      }
      else if (size == RackSizeMode.Small)
      {
        mnuSmall.Checked = true;
      }
    }	

    /// <summary>
    /// Each size item only writes its mode to the application settings.
    /// </summary>
    private void mnuNormal_Click(object sender, EventArgs e)
    {
      ((OCApplication) this.Application).Settings.SizeMode = RackSizeMode.Normal;
    }

    private void mnuSmall_Click(object sender, EventArgs e)
    {
      ((OCApplication) this.Application).Settings.SizeMode = RackSizeMode.Small;
    }

    private void mnuLarge_Click(object sender, EventArgs e)
    {
      ((OCApplication) this.Application).Settings.SizeMode = RackSizeMode.Large;
    }

    #endregion

    ContextMenu m_menu = null;
    MenuItem mnuLarge = null;
    MenuItem mnuSmall = null;
    MenuItem mnuNormal = null;

    private void cmbRackList_SelectedIndexChanged(object sender, EventArgs e)
    {
      // The Change subscription moves from the previously selected rack to the new one, so only
      // one rack notifies this window at a time.
      if (m_oldRack != null)
      {
        m_oldRack.Change -= new EventHandler(Rack_Change);
      }
      m_oldRack = Rack;
      m_oldRack.Change += new EventHandler(Rack_Change);
      
      if (cmbRackList.SelectedIndex > -1)
      {
        this.Application.SetCursor(true);
        m_viewer.SetDatasource((Rack)cmbRackList.Items[cmbRackList.SelectedIndex]); 
        this.Application.SetCursor(false);
      }
    }

    Rack m_oldRack = null;
    private void Rack_Change(object sender, EventArgs e)
    {
      // While the viewer reports Consuming, it gets RefreshDatasource instead of a full
      // SetDatasource.
      if (!m_viewer.Consuming)
      {
        m_viewer.SetDatasource(Rack); 
      }
      else
      {
        m_viewer.RefreshDatasource(Rack); 
      }
    }
    
    private void m_adminRack_Click(object sender, EventArgs e)
    {
      this.Application.Commands["AdminRackCommand"].Execute();
    }

    private void OnScreenSizeChanged(object sender, EventArgs e)
    {
      EnsureControlsVisible();
    }

    Rack m_rack = null;

    #region Rack spy

    /// <summary>
    /// The spy watches only Rack objects in the cellar.
    /// </summary>
    DefaultSpy m_rackSpy = new DefaultSpy(ObjectType.Rack);

    #endregion

    #region Control

    /// <summary>
    /// Created as the window is built, so the constructor's helpers can use it right away.
    /// </summary>
    ComboBox cmbRackList = new ComboBox();
		OCLabel m_adminRack = null;
    Line line = null;
    #endregion
  }
}
