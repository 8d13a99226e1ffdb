/*

 File: MainMenuManager.cs
 Description:
 -----------------------------------------------------------------------------
 Load, draw, define and manage commands in for main menu.
*/
using System;
using System.Windows.Forms;
using System.IO;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Builds the three top-level menus on the form's MainMenu and routes most item clicks to
	/// application commands looked up by string key. It also switches items on and off as the
	/// application raises its cellar open and close events.
	/// </summary>
	public class MainMenuManager
	{
		// Private fields
		private IApplication	m_application	= null;
		/// <summary>
		/// The form's MainMenu; Layout empties it and fills it with newly created items.
		/// </summary>
		private MainMenu		m_menu			= null;
		#region menu
		/// <summary>
		/// Layout creates a new instance of each item on every call, so these fields always point
		/// at the items from the latest layout.
		/// </summary>
		private MenuItem        m_file = null;
		private MenuItem        m_tools = null;
		private MenuItem        m_about = null;
		private MenuItem        m_fNew = null;
		private MenuItem        m_fNewCellar = null;
		private MenuItem        m_fNewWine = null;
		private MenuItem        m_fHome = null;
		private MenuItem        m_fSep3 = null;
		private MenuItem        m_fOpen = null;
		private MenuItem        m_fClose = null;
		private MenuItem        m_fDelete = null;
		private MenuItem        m_fExit = null;
		private MenuItem        m_fSep1 = null;
		private MenuItem        m_fSep4 = null;
		private MenuItem        m_fSep2 = null;
		private MenuItem        m_fSearch = null;
		private MenuItem        m_fProperty = null;
        /// <summary>
        /// Enabled on open only when the active cellar is linked, and disabled on close.
        /// </summary>
        private MenuItem        m_tSync = null;
        /// <summary>
        /// Exposed through Renderers so another component can add one child item per cellar
        /// renderer after Layout has run.
        /// </summary>
        private MenuItem        m_tRenderers = null;
		private MenuItem        m_tPreviews = null;
        private MenuItem        m_tTools = null;
		private MenuItem        m_tSep1 = null;
		private MenuItem        m_tAdmin = null;
		private MenuItem        m_tAdminList = null;
		private MenuItem        m_tAdminRack = null;
		private MenuItem        m_tAdminLegend = null;
		private MenuItem        m_tSep2 = null;
		private MenuItem        m_tSep3 = null;
        private MenuItem        m_tCellarPath = null;
		private MenuItem        m_aAbout = null;
		/// <summary>
		/// The three zoom children write the size mode into the OCApplication settings rather than
		/// running a command.
		/// </summary>
		private MenuItem        m_oZoom = null;
		private MenuItem        m_oZSmall = null;
		private MenuItem        m_oZNormal = null;
		private MenuItem        m_oZLarge = null;
		#endregion

		/// <summary>
		/// The open/close handlers are subscribed here, before any item exists. Layout must
		/// therefore run before the application raises OpenCellar or CloseCellar, because both
		/// handlers set Enabled on items that Layout creates.
		/// </summary>
		internal MainMenuManager(IApplication application,MainMenu menu)
		{
			// Private fields
			m_application   = application;
			m_menu          = menu;

			// Create listener
			CreateListeners();
		}

		// Public properties
		public IApplication Application
		{
			get{return m_application;}
		}

		public MainMenu Menu
		{
			get{return m_menu;}
		}

		/// <summary>
		/// The Renderers item is filled by RKCellarRenderers. Its value is only meaningful after
		/// Layout, since Layout replaces the item each time.
		/// </summary>
		internal MenuItem Renderers
		{
			get{return this.m_tRenderers;}
		}

		internal MenuItem WinePreviews
		{
			get { return m_tPreviews; }
		}


		// Private methods
		private void CreateListeners()
		{
			// App events
			m_application.CloseCellar += new EventHandler(m_application_CloseCellar);
			m_application.OpenCellar += new EventHandler(m_application_OpenCellar);
		}

		// Public function
		public void Layout()
		{
			// Both checks throw MibeToException before anything is touched, so a failed Layout
			// leaves the existing menu as it was.
			if (m_application == null) 
			{
				throw new MibeToException("Layout :: Application = NULL");
			}

			if (m_menu == null) 
			{
				throw new MibeToException("Layout :: MainMenu = NULL");
			}

			// Remove MenuItem
			m_menu.MenuItems.Clear();

			// INIT File MenuItem (Quit)
			m_file				= new System.Windows.Forms.MenuItem();
			m_file.Text			= "Fichier";
			m_fNew				= new System.Windows.Forms.MenuItem();
			m_fNew.Text			= "Nouveau";
			m_fNewCellar		= new System.Windows.Forms.MenuItem();
			m_fNewCellar.Text	= "Nouvelle cave...";
			m_fNewWine			= new System.Windows.Forms.MenuItem();
			m_fNewWine.Text		= "Nouveau vin";
			m_fNew.MenuItems.Add(m_fNewCellar);
			m_fNew.MenuItems.Add(m_fNewWine);
			m_fHome				= new System.Windows.Forms.MenuItem();
			m_fHome.Text		= "Page d'accueil";
			m_fSep3				= new System.Windows.Forms.MenuItem();
			// In Windows Forms, a MenuItem whose text is "-" is drawn as a separator line.
			m_fSep3.Text		= "-";
			m_fOpen				= new System.Windows.Forms.MenuItem();
			m_fOpen.Text		= "Ouvrir...";
			m_fDelete			= new System.Windows.Forms.MenuItem();
			m_fDelete.Text		= "Supprimer la cave";
			m_fSep4				= new System.Windows.Forms.MenuItem();
			m_fSep4.Text		= "-";
			m_fClose			= new System.Windows.Forms.MenuItem();
			m_fClose.Text		= "Fermer";
			m_fSep2				= new System.Windows.Forms.MenuItem();
			m_fSep2.Text		= "-";
			m_fSearch			= new System.Windows.Forms.MenuItem();
			m_fSearch.Text		= "Rechercher";
			m_fProperty			= new System.Windows.Forms.MenuItem();
			m_fProperty.Text	= "Propriétés";
			m_fSep1				= new System.Windows.Forms.MenuItem();
			m_fSep1.Text		= "-";
			m_fExit				= new System.Windows.Forms.MenuItem();
			m_fExit.Text		= "Quitter";
			// The order of these Add calls, not the order of creation above, decides how the File
			// menu is laid out. The Delete and Search entries each sit between separators.
			m_file.MenuItems.Add(m_fNew);
			m_file.MenuItems.Add(m_fOpen);
			m_file.MenuItems.Add(m_fClose);
			m_file.MenuItems.Add(m_fSep4);
			m_file.MenuItems.Add(m_fDelete);
			m_file.MenuItems.Add(m_fSep1);
			m_file.MenuItems.Add(m_fSearch);
			m_file.MenuItems.Add(m_fSep3);
			m_file.MenuItems.Add(m_fHome);
			m_file.MenuItems.Add(m_fSep2);
			m_file.MenuItems.Add(m_fExit);
			// INIT Application MenuItem
			m_tools             = new System.Windows.Forms.MenuItem();
			m_tools.Text        = "Outils";
			m_tSync				= new System.Windows.Forms.MenuItem();
			m_tSync.Text		= "Synchronisation";
			m_tTools			= new System.Windows.Forms.MenuItem();
			m_tTools.Text		= "Options";
			m_tSep1				= new System.Windows.Forms.MenuItem();
			m_tSep1.Text		= "-";
			m_oZoom				= new System.Windows.Forms.MenuItem();
			m_oZoom.Text		= "Zoom";
			m_oZSmall			= new System.Windows.Forms.MenuItem();
			m_oZSmall.Text		= "Petit";
			m_oZNormal			= new System.Windows.Forms.MenuItem();
			m_oZNormal.Text		= "Normal";
			m_oZLarge			= new System.Windows.Forms.MenuItem();
			m_oZLarge.Text		= "Large";
			m_oZoom.MenuItems.Add(m_oZSmall);
			m_oZoom.MenuItems.Add(m_oZNormal);
			m_oZoom.MenuItems.Add(m_oZLarge);						
			m_tAdmin			= new System.Windows.Forms.MenuItem();
			m_tAdmin.Text		= "Administration";
			m_tAdminList		= new System.Windows.Forms.MenuItem();
			m_tAdminList.Text	= "Gestion des listes";
			m_tAdminRack		= new System.Windows.Forms.MenuItem();
			m_tAdminRack.Text	= "Gestion des emplacements";
			m_tAdminLegend		= new System.Windows.Forms.MenuItem();
			m_tAdminLegend.Text	= "Gestion des légendes";
			m_tAdmin.MenuItems.Add(m_tAdminList);
			m_tAdmin.MenuItems.Add(m_tAdminRack);
			m_tAdmin.MenuItems.Add(m_tAdminLegend);
			m_tSep2				= new System.Windows.Forms.MenuItem();
			m_tSep2.Text		= "-";
            m_tRenderers        = new System.Windows.Forms.MenuItem();
			m_tRenderers.Text   = "Moteur graphique";
			m_tPreviews = new System.Windows.Forms.MenuItem();
			m_tPreviews.Text = "Prévisualisations";
			// The Tools menu order is Zoom, renderers, previews, a separator, Sync, then the
			// Administration submenu.
			m_tools.MenuItems.Add(m_oZoom);
			m_tools.MenuItems.Add(m_tRenderers);
			m_tools.MenuItems.Add(m_tPreviews);
			m_tools.MenuItems.Add(m_tSep1);
			m_tools.MenuItems.Add(m_tSync);
			m_tools.MenuItems.Add(m_tAdmin);
			// INIT Apropos
			m_about				= new System.Windows.Forms.MenuItem();
			m_about.Text		= "?";
			m_tSep3				= new System.Windows.Forms.MenuItem();
			m_tSep3.Text		= "-";
            m_tCellarPath         = new System.Windows.Forms.MenuItem();
            m_tCellarPath.Text    = "Chemin physique de la cave";
			m_aAbout			= new System.Windows.Forms.MenuItem();
			m_aAbout.Text		= "A propos de...";
			m_about.MenuItems.Add(m_aAbout);
			m_about.MenuItems.Add(m_tSep3);
            m_about.MenuItems.Add(m_tCellarPath);

			// Add Menuitem to MainMenu
			m_menu.MenuItems.Add(m_file);
			m_menu.MenuItems.Add(m_tools);
			m_menu.MenuItems.Add(m_about);
			// Attach event
			m_fDelete.Click += new EventHandler(m_fDelete_Click);
			m_fNewCellar.Click += new EventHandler(m_fNewCellar_Click);
			m_fExit.Click += new EventHandler(m_fExit_Click);
			m_aAbout.Click += new EventHandler(m_aAbout_Click);
			m_fOpen.Click += new EventHandler(m_fOpen_Click);
			m_fClose.Click += new EventHandler(m_fClose_Click);
			m_fNewWine.Click += new EventHandler(m_fNewWine_Click);
			m_fSearch.Click += new EventHandler(m_fSearch_Click);
			m_fHome.Click += new EventHandler(m_fHome_Click);
			
			m_oZLarge.Click += new EventHandler(m_oZLarge_Click);
			m_oZNormal.Click += new EventHandler(m_oZNormal_Click);
			m_oZSmall.Click += new EventHandler(m_oZSmall_Click);
			m_tAdminList.Click += new EventHandler(m_tAdminList_Click);
			m_tAdminRack.Click += new EventHandler(m_tAdminRack_Click);
			m_tSync.Click += new EventHandler(m_tSync_Click);
			m_tAdminLegend.Click += new EventHandler(m_tAdminLegend_Click);
            m_tCellarPath.Click += new EventHandler(OnCellarPathClick);
			// Layout always ends in the no-cellar state. The open-cellar state is applied only
			// when the application next raises OpenCellar.
			ExecuteOnClose();
		}

		/// <summary>
		/// Sets up the menu for the no-cellar case: creating or opening a cellar is allowed, while
		/// wine, close, sync, search and delete are not. The rack-admin item is left as it was.
		/// </summary>
		private void ExecuteOnClose()
		{
			m_fNewWine.Enabled		= false;
			m_fNewCellar.Enabled	= true;
			m_fOpen.Enabled			= true;
			m_fClose.Enabled		= false;
			m_tSync.Enabled			= false;
			m_fSearch.Enabled		= false;
			m_fProperty.Enabled		= false;
			m_fDelete.Enabled		= false;
		}

		/// <summary>
		/// Reads ActiveCellar.Linked, so it needs an open cellar at the moment OpenCellar is
		/// raised.
		/// </summary>
		private void ExecuteOnOpen()
		{
			m_fNewWine.Enabled		= true;
			m_fNewCellar.Enabled	= false;
			// A linked cellar enables synchronisation and disables rack administration. An
			// unlinked cellar does the reverse, so exactly one of the two items is usable.
			if (m_application.ActiveCellar.Linked)
			{
				m_tSync.Enabled		= true;
				m_tAdminRack.Enabled = false;
			}
			else
			{
				m_tSync.Enabled		= false;
				m_tAdminRack.Enabled = true;
			}
			m_fSearch.Enabled		= true;
			m_fOpen.Enabled			= false;
			m_fClose.Enabled		= true;
			m_fDelete.Enabled		= true;
		}

		private void m_application_CloseCellar(object sender, EventArgs e)
		{
			ExecuteOnClose();
		}

		private void m_application_OpenCellar(object sender, EventArgs e)
		{
			ExecuteOnOpen();
		}

		private void m_fNewCellar_Click(object sender, EventArgs e)
		{
			ExecuteNewCellarWizard();
		}

		private void ExecuteNewCellarWizard()
		{
			// Each key string must match the name of a command registered in the application's
			// Commands collection.
			m_application.Commands["NewCommand"].Execute();
		}

		private void m_fExit_Click(object sender, EventArgs e)
		{
			// Exit and Close call the application directly instead of going through a named
			// command.
			m_application.Quit();
		}

		private void m_aAbout_Click(object sender, EventArgs e)
		{
			m_application.Commands["AboutCommand"].Execute();
		}

		private void m_fOpen_Click(object sender, EventArgs e)
		{
			m_application.Commands["OpenCommand"].Execute();
		}

		private void m_fClose_Click(object sender, EventArgs e)
		{
			this.Application.Close();
		}

		private void m_fNewWine_Click(object sender, EventArgs e)
		{
			m_application.Commands["NewWineCommand"].Execute();
		}

		private void m_fSearch_Click(object sender, EventArgs e)
		{
			// The "Rechercher" item runs the command registered as "GridCommand".
			m_application.Commands["GridCommand"].Execute();
		}

		private void m_fHome_Click(object sender, EventArgs e)
		{
			m_application.Commands["HomeCommand"].Execute();
		}

		/// <summary>
		/// The three zoom handlers cast the application to OCApplication, so they need that
		/// concrete type; any other IApplication makes the cast throw InvalidCastException.
		/// </summary>
		private void m_oZLarge_Click(object sender, EventArgs e)
		{
			((OCApplication)m_application).Settings.SizeMode = RackSizeMode.Large;
		}

		private void m_oZNormal_Click(object sender, EventArgs e)
		{
			((OCApplication)m_application).Settings.SizeMode = RackSizeMode.Normal;
		}

		private void m_oZSmall_Click(object sender, EventArgs e)
		{
			((OCApplication)m_application).Settings.SizeMode = RackSizeMode.Small;
		}

		private void m_tAdminList_Click(object sender, EventArgs e)
		{
			m_application.Commands["AdminListCommand"].Execute();
		}

		private void m_tAdminRack_Click(object sender, EventArgs e)
		{
			m_application.Commands["AdminRackCommand"].Execute();
		}

		private void m_tSync_Click(object sender, EventArgs e)
		{
			this.Application.Commands["ShowSyncCommand"].Execute();
		}

		private void m_tAdminLegend_Click(object sender, EventArgs e)
		{
			this.Application.Commands["ShowAdminLegendsCommand"].Execute();
		}

		private void m_fDelete_Click(object sender, EventArgs e)
		{
			this.DeleteCellar();
		}

		/// <summary>
		/// Does nothing when no cellar is open or the user answers No. The file path is captured
		/// before Close, so it is still at hand for File.Delete once the cellar is no longer
		/// active.
		/// </summary>
		private void DeleteCellar()
		{
			if (this.Application.ActiveCellar != null)
			{
				if (this.Application.ShowMessage
					("Etes-vous sur de vouloir supprimer la cave ?",
					MessageBoxIcon.Question,MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					string fileName = this.Application.ActiveCellar.FilePath;
					this.Application.Close();
					try
					{
						// The cellar is closed before deletion is attempted. If the delete throws
						// anything, the user sees a warning, but the cellar stays closed.
						File.Delete(fileName);
					}
					catch
					{
						this.Application.ShowMessage("Impossible de supprimer la cave.", MessageBoxIcon.Warning, MessageBoxButtons.OK);
					}
				}
			}
		}

        /// <summary>
        /// The path item is never disabled, so with no cellar open a click simply shows nothing.
        /// </summary>
        private void OnCellarPathClick(object sender, EventArgs e)
        {
            if (this.Application.ActiveCellar != null)
            {
                this.Application.ShowMessage(
                    this.Application.ActiveCellar.FilePath,
                    MessageBoxIcon.Information,
                    MessageBoxButtons.OK);
            }
        }
	}
}
