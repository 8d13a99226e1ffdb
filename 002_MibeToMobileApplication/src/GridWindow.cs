/*
 * Shows the active cellar's wines in a read-only grid tab, with a search box above it. The
 * constructor builds the tab page, commands, controls and the screen and SIP event hooks. The
 * table, column styles and saved layout are built only on the first FireActivate. The OK button
 * and the refresh and clear commands all go through PrepareSearchQuery and Search, which empty the
 * shared DataTable and refill it from the whole wine collection or from the cellar's find results.
 * Tapping a row maps it back through the hidden SystemUid column to its wine and opens that wine's
 * window.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;

using MibeTo.Mobile.Framework;
using MibeTo.Mobile.Application.Layer;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Window object
	/// </summary>
	public class GridWindow : DefaultWindow, IGridWindow
	{
		// Variables privées.
		//------------------------------------
		private const int	COLUMNS				= 26;
		/// <summary>
		/// Starting grid height only; EnsureControlsVisible replaces it at the end of
		/// RegisterControls.
		/// </summary>
		private const int   DEFAULT_GRID_HEIGHT = 186;

		/// <summary>
		/// Command ids handed out by GetCommands and matched in OnCommand; the two must stay in
		/// step.
		/// </summary>
		private const byte	REFRESH_COMMAND		= 28;
		private const byte	CLEAR_QUERY_COMMAND	= 29;
		private const byte	PERSONALIZE_COMMAND	= 30;

		#region Grid

		/// <summary>
		/// One row per visible column: [i,0] a field name, [i,1] the width as text, [i,2] the
		/// label, which CreateColumns also uses as the mapping name, so it must equal a DataTable
		/// column name.
		/// </summary>
		private string[,] dataGridColumns;

		#endregion

		#region Controls
		private	TabPageWindow		m_window		= null;
		private WindowCommand[]		commands		= null;
		private BindingList			m_wineList		= new BindingList();
		private TextBox				m_searchText	= null;
		private WineDatagrid				m_grid			= null;
		private Button				m_searchButton	= null;
		private Label				lbl				= null;

		#endregion

		#region Database

		/// <summary>
		/// Shared by FireActivate, Search, AddRow and the row-select handler; it stays null until
		/// the first activation unless set through Wines.
		/// </summary>
		private DataTable			m_table			= null;
		/// <summary>
		/// Guards the one-time build in FireActivate, so activating the tab again does not rebuild
		/// the table or reload the layout.
		/// </summary>
		private bool				m_columnsCreated= false;

		#endregion

		/// <summary>
		/// Created on first activation; Close saves the layout only when it exists.
		/// </summary>
		private WineGridHelper		m_gridHelper	= null;


		//------------------------------------


		internal GridWindow(IApplication application) : base(application)
		{
			// The tab page must exist before RegisterControls, which reads its width and adds
			// controls to it.
			m_window	= new TabPageWindow(this);
			RegisterCommands();
			RegisterControls();
			RegisterEvents();

			m_window.Text = this.Caption;

			RegisterTabWindow(m_window);
			// Load fires only after the commands, controls and event hooks are in place.
			FireLoad();
		}

		#region Registering

		private void RegisterEvents()
		{
			this.Application.SipEnabledChanged		+= new EventHandler(Application_SipEnabledChanged);
			this.Application.DeviceManager.ScreenSizeChanged	+= new EventHandler(OnSizeChanged);
		}

		private void UnRegisterEvents()
		{
			// Removing a new delegate works because delegates compare equal by target and method,
			// so this undoes RegisterEvents.
			this.Application.SipEnabledChanged		-= new EventHandler(Application_SipEnabledChanged);
			this.Application.DeviceManager.ScreenSizeChanged	-= new EventHandler(OnSizeChanged);
		}

		#endregion

		#region Event OCApplication

		private void application_CloseCellar(object sender, EventArgs e)
		{
			this.Close();
		}

		#endregion

		private void Application_SipEnabledChanged(object sender, EventArgs e)
		{
			this.EnsureControlsVisible();
		}

		private void EnsureControlsVisible()
		{
			// While the soft keyboard is shown, the grid loses Constant.SIP_HEIGHT so its bottom
			// rows are not hidden behind the keyboard.
			if (this.Application.SipEnabled)
				m_grid.Size	= new Size(((OCApplication)this.Application).Main.Width, this.GetAvailableHeight() - Constant.SIP_HEIGHT);
			else
				m_grid.Size	= new Size(((OCApplication)this.Application).Main.Width, this.GetAvailableHeight());

			// The search row is laid out from the grid width: the button sits 35 pixels from the
			// right edge, and the text box takes the space left after the label and a 15-pixel
			// gap. For a 240-pixel grid the button goes to x=205 and, with the label ending at 60,
			// the box is 205-60-15=130 wide.
			m_searchButton.Location	= new Point(m_grid.Width - 35, 0);
			
			m_searchText.Width			= m_searchButton.Location.X - lbl.Right - 15;
		}

		/// <summary>
		/// Retourne la hauteur disponible à l'affichage
		/// </summary>
		/// <returns></returns>
		private int GetAvailableHeight()
		{
			// Subtracts a fixed 54 pixels from the main form's container height.
			return ((OCApplication)this.Application).Main.GetContainerHeight() - 54;
		}

		/// <summary>
		/// Ajoute les contrôles à la fenêtre
		/// </summary>
		private void RegisterControls()
		{
			// The busy animation is paired with StopAnimate at the end of this method.
			this.Application.Animate(AnimationType.Build);
			//-------------------------------------------------
			lbl			= new Label();
			lbl.Font				= Utility.GetThemeFontRegular();
			lbl.Size				= new Size(60, 16);
			lbl.Text				= "Rechercher";
			lbl.Location			= new Point(0, 3);


			m_searchText	= new TextBox();
			m_searchText.Location				= new Point(60, 0);
			m_searchText.Size					= new Size(135, 20);
			m_searchText.Font					= Utility.GetThemeFontRegular();

			m_searchButton	= new Button();
			// Provisional position; EnsureControlsVisible moves the button relative to the grid
			// width.
			m_searchButton.Location				= new Point(m_window.Width - 35, 0);
			m_searchButton.Size					= new Size(30, 20);
			m_searchButton.Font					= Utility.GetThemeFontRegular();
			m_searchButton.Text					= "OK";
			m_searchButton.Click			+= new EventHandler(m_searchButton_Click);

			m_grid			= new WineDatagrid();

			// The grid starts at y=30, below the search row.
			m_grid.Location						= new Point(0, 30);
			m_grid.Size						= new Size(m_window.Width, DEFAULT_GRID_HEIGHT);
			m_grid.RowHeadersVisible				= true;
			m_grid.ReadOnly						= true;
			m_grid.Font							= Utility.GetThemeFontRegular();
			m_grid.Text							= "dataGrid1";

			m_window.Controls.Add(m_grid);
		
			m_grid.BaseObjectSelect	+= new BaseObjectEventHandler(m_grid_BaseObjectSelect);

			m_window.Controls.Add(lbl);
			m_window.Controls.Add(m_searchText);
			m_window.Controls.Add(m_searchButton);

			// Applies the SIP-aware sizing right away, before any size or SIP event has fired.
			this.EnsureControlsVisible();

			this.Application.StopAnimate();
		}

		/// <summary>
		/// Crée la structure de la table de données
		/// </summary>
		private void CreateDataTable()
		{
			// Built only once; later calls keep the existing columns.
			if (m_table == null)
			{
				// The table name must match the "WineList" MappingName in CreateColumns, or the
				// grid ignores the custom column styles.
				m_table				= new DataTable("WineList");

				m_table.Columns.Add(new DataColumn("Vin", typeof(string)));
				m_table.Columns.Add(new DataColumn("Année", typeof(ushort)));
				m_table.Columns.Add(new DataColumn("Réf.", typeof(string)));
				m_table.Columns.Add(new DataColumn("Prix", typeof(float)));
				m_table.Columns.Add(new DataColumn("Estimation", typeof(float)));
				m_table.Columns.Add(new DataColumn("Note", typeof(byte)));
				m_table.Columns.Add(new DataColumn("Pays", typeof(string)));
				m_table.Columns.Add(new DataColumn("Région", typeof(string)));
				m_table.Columns.Add(new DataColumn("Cépage", typeof(string)));
				m_table.Columns.Add(new DataColumn("Appellation", typeof(string)));
				m_table.Columns.Add(new DataColumn("Bouteille", typeof(string)));
				m_table.Columns.Add(new DataColumn("Boire de", typeof(ushort)));
				m_table.Columns.Add(new DataColumn("Boire à", typeof(ushort)));
				m_table.Columns.Add(new DataColumn("Apogée de", typeof(ushort)));
				m_table.Columns.Add(new DataColumn("Apogée à", typeof(ushort)));
				m_table.Columns.Add(new DataColumn("Commentaire", typeof(string)));
				m_table.Columns.Add(new DataColumn("Degré", typeof(float)));
				m_table.Columns.Add(new DataColumn("T°", typeof(byte)));
				m_table.Columns.Add(new DataColumn("Couleur", typeof(string)));
				m_table.Columns.Add(new DataColumn("Bouteilles", typeof(int)));
				m_table.Columns.Add(new DataColumn("Total évaluation", typeof(string)));
				m_table.Columns.Add(new DataColumn("Total achat", typeof(string)));
				m_table.Columns.Add(new DataColumn("Classement", typeof(string)));
				m_table.Columns.Add(new DataColumn("Emplacements", typeof(string)));
				m_table.Columns.Add(new DataColumn("Producteur", typeof(string)));
				m_table.Columns.Add(new DataColumn("Cuvée", typeof(string)));
				// Key column at index 26 with no grid column; the row-select handler reads it to
				// find the wine again.
				m_table.Columns.Add(new DataColumn("SystemUid",	typeof(string)));
				
			}
		}

		/// <summary>
		/// Ajoute un vin à la table de données
		/// </summary>
		/// <param name="w">Bouteille à ajouter</param>
		private void AddRow(Wine w)
		{
			// Values are set by position, so these indices must follow the column order in
			// CreateDataTable.
			DataRow row = m_table.NewRow();
			
			row[0]	= w.Name;
			row[1]	= w.Year;
			row[2]	= w.Reference;
			row[3]	= w.BuyPrice;
			row[4]	= w.EvaluatePrice;
			row[5]	= w.GeneralNote;
			row[6]	= w.Country.ToString();
			row[7]	= w.Area.ToString();
			row[8]	= w.Grid_Cepage;
			row[9]  = w.Appellation.ToString();
			row[10] = w.BottleType.ToString();
			row[11]	= w.ConsumeMin.ToString();
			row[12] = w.ConsumeMax.ToString();
			row[13] = w.BestMin.ToString();
			row[14] = w.BestMax.ToString();
			// Newlines become spaces, so each comment stays on one grid line.
			row[15] = w.Comment.Replace("\n", " ");
			row[16] = w.Degree;
			row[17] = w.Temperature;
			row[18] = w.Grid_Color;
			row[19] = w.Grid_Bottles;
			// The totals are stored as text in the "n" format, which uses the current culture's
			// group separator.
			row[20] = w.Grid_TotalEvaluatePrice.ToString("n");
			row[21] = w.Grid_TotalBuyPrice.ToString("n");
			row[22] = w.Classification.ToString();
			row[23] = w.Grid_RackItems;
			row[24] = w.Grid_Owner;
			row[25] = w.Cuvee;
			// Lets a tapped row be traced back to its wine.
			row[26] = w.SystemUID;

			m_table.Rows.Add(row);
		}

		/// <summary>
		/// Création des colonnes pour la DataGrid
		/// </summary>
		private void CreateColumnsArray()
		{
			// Rows follow the DataTable column order, minus SystemUid.
			dataGridColumns					= new string[COLUMNS, 3];

			dataGridColumns[0, 0]			= "Name";
			dataGridColumns[0, 1]			= "150";
			dataGridColumns[0, 2]			= "Vin";

			dataGridColumns[1, 0]			= "Year";
			dataGridColumns[1, 1]			= "40";
			dataGridColumns[1, 2]			= "Année";

			dataGridColumns[2, 0]			= "Reference";
			dataGridColumns[2, 1]			= "80";
			dataGridColumns[2, 2]			= "Réf.";

			dataGridColumns[3, 0]			= "BuyPrice";
			dataGridColumns[3, 1]			= "60";
			dataGridColumns[3, 2]			= "Prix";

			dataGridColumns[4, 0]			= "EvaluatePrice";
			dataGridColumns[4, 1]			= "70";
			dataGridColumns[4, 2]			= "Estimation";

			dataGridColumns[5, 0]			= "GeneralNote";
			dataGridColumns[5, 1]			= "50";
			dataGridColumns[5, 2]			= "Note";
			
			dataGridColumns[6, 0]			= "Country";
			dataGridColumns[6, 1]			= "80";
			dataGridColumns[6, 2]			= "Pays";

			dataGridColumns[7, 0]			= "Area";
			dataGridColumns[7, 1]			= "80";
			dataGridColumns[7, 2]			= "Région";
			
			dataGridColumns[8, 0]			= "Cepage";
			dataGridColumns[8, 1]			= "80";
			dataGridColumns[8, 2]			= "Cépage";

			dataGridColumns[9, 0]			= "Appellation";
			dataGridColumns[9, 1]			= "80";
			dataGridColumns[9, 2]			= "Appellation";

			dataGridColumns[10, 0]			= "BottleType";
			dataGridColumns[10, 1]			= "80";
			dataGridColumns[10, 2]			= "Bouteille";

			dataGridColumns[11, 0]			= "ConsumeMin";
			dataGridColumns[11, 1]			= "80";
			dataGridColumns[11, 2]			= "Boire de";

			dataGridColumns[12, 0]			= "ConsumeMax";
			dataGridColumns[12, 1]			= "80";
			dataGridColumns[12, 2]			= "Boire à";

			dataGridColumns[13, 0]			= "BestMin";
			dataGridColumns[13, 1]			= "80";
			dataGridColumns[13, 2]			= "Apogée de";

			dataGridColumns[14, 0]			= "BestMax";
			dataGridColumns[14, 1]			= "80";
			dataGridColumns[14, 2]			= "Apogée à";

			dataGridColumns[15, 0]			= "Comment";
			dataGridColumns[15, 1]			= "100";
			dataGridColumns[15, 2]			= "Commentaire";

			dataGridColumns[16, 0]			= "Degree";
			dataGridColumns[16, 1]			= "60";
			dataGridColumns[16, 2]			= "Degré";

			dataGridColumns[17, 0]			= "Temperature";
			dataGridColumns[17, 1]			= "80";
			dataGridColumns[17, 2]			= "T°";

			dataGridColumns[18, 0]			= "Grid_Color";
			dataGridColumns[18, 1]			= "80";
			dataGridColumns[18, 2]			= "Couleur";

			dataGridColumns[19, 0]			= "Grid_Bottles";
			dataGridColumns[19, 1]			= "90";
			dataGridColumns[19, 2]			= "Bouteilles";

			dataGridColumns[20, 0]			= "Grid_TotalEvaluatePrice";
			dataGridColumns[20, 1]			= "120";
			dataGridColumns[20, 2]			= "Total évaluation";

			dataGridColumns[21, 0]			= "Grid_TotalBuyPrice";
			dataGridColumns[21, 1]			= "90";
			dataGridColumns[21, 2]			= "Total achat";
			
			dataGridColumns[22, 0]			= "Classification";
			dataGridColumns[22, 1]			= "90";
			dataGridColumns[22, 2]			= "Classement";
			
			dataGridColumns[23, 0]			= "Grid_RackItems";
			dataGridColumns[23, 1]			= "90";
			dataGridColumns[23, 2]			= "Emplacements";
			
			dataGridColumns[24, 0]			= "Grid_Owner";
			dataGridColumns[24, 1]			= "90";
			dataGridColumns[24, 2]			= "Producteur";
			
			dataGridColumns[25, 0]			= "Cuvee";
			dataGridColumns[25, 1]			= "90";
			dataGridColumns[25, 2]			= "Cuvée";
		}

		/// <summary>
		/// Source de donnée
		/// </summary>
		private void CreateDataSource()
		{
			// Loads the whole wine collection; a null collection leaves the table as it is.
			ObjectCollection c		= this.Application.ActiveCellar.GetCollection((int)ObjectType.Wine);

			if (c != null)
			{
				m_table.BeginInit();
				for (int i = 0; i < c.Count; i++)
					AddRow((Wine)c[i]);
				m_table.EndInit();
			}
		}

		/// <summary>
		/// Vider la grille
		/// </summary>
		private void ClearDataTable()
		{
			m_table.BeginInit();
			m_table.Rows.Clear();
			m_table.EndInit();
		}
		
		/// <summary>
		/// Dispose
		/// </summary>
		protected override void Dispose()
		{
			// A null tab page means Dispose already ran, so only the base cleanup happens.
			if (m_window != null)
			{
				// The busy cursor stays on while the rows are cleared and the tab page is
				// disposed.
				this.Application.SetCursor(true);
				
				// Detaches the grid handler before the page and grid are disposed.
				m_grid.BaseObjectSelect				-= new BaseObjectEventHandler(m_grid_BaseObjectSelect);

				if (m_table != null)
				{
					m_table.BeginInit();
					m_table.Rows.Clear();
				}
				
				m_window.Dispose();
				m_window							= null;

				this.Application.SetCursor(false);
			}
			base.Dispose();
		}

		private void RegisterCommands()
		{
			this.commands		= new WindowCommand[3];
			
			this.commands[0]	= new WindowCommand(REFRESH_COMMAND, WindowCommandType.Refresh);
			this.commands[1]	= new WindowCommand(CLEAR_QUERY_COMMAND, WindowCommandType.ZeroBottle);
			this.commands[2]	= new WindowCommand(PERSONALIZE_COMMAND, WindowCommandType.GridPersonalize);
		}
		#region Window Members
		/// <summary>
		/// Type de fenêtre
		/// </summary>
		public override WindowType Type
		{
			get
			{
				return WindowType.Grid;
			}
		}

		/// <summary>
		/// Titre de la fenêtre
		/// </summary>
		public override string Caption
		{
			get
			{
				return "Liste des vins";
			}
		}

		public override WindowCommand[] GetCommands()
		{
			return this.commands;
		}

		/// <summary>
		/// Gérer les commandes
		/// </summary>
		/// <param name="command">Commande</param>
		public override void OnCommand(byte command)
		{
			// Refresh reruns whatever is in the search box, so an empty box reloads every wine.
			if (command == REFRESH_COMMAND)
				PrepareSearchQuery();
			else if (command == CLEAR_QUERY_COMMAND)
			{
				// Clear puts "0" in the search box and runs the search with that text.
				m_searchText.Text					= "0";
				PrepareSearchQuery();
			}
			else if (command == PERSONALIZE_COMMAND)
				ShowPersonalizeDialog();

			// The base handler always runs after these, including for ids this window does not
			// handle.
			base.OnCommand(command);
		}

		/// <summary>
		/// Fermer la fenêtre
		/// </summary>
		public override void Close()
		{
			// The layout is saved only if the window was activated, since the helper is created
			// there; Application.Path is joined without a separator, so it must already end with
			// one.
			if (this.m_gridHelper != null)
				this.m_gridHelper.Save(this.Application.Path + "WineGrid.xml");
			this.UnRegisterEvents();
			base.Close();
		}

		#endregion

		#region IGridWindow
		/// <summary>
		/// Lets callers swap the table, but a null value is ignored.
		/// </summary>
		public DataTable Wines
		{
			get
			{
				return this.m_table;
			}
			set
			{
				if (value != null)
					this.m_table				= value;
			}
		}

		/// <summary>
		/// Afficher le dialog de configuration de la grille
		/// </summary>
		public void ShowPersonalizeDialog()
		{
			this.Application.Animate(AnimationType.Build);
			
			// The dialog gets the live grid so it can change its columns directly; it is disposed
			// once it closes.
			MibeTo.Mobile.Application.Layer.PersonalizeGrid p	= new MibeTo.Mobile.Application.Layer.PersonalizeGrid(Application, m_grid);
			p.ShowDialog();
			p.Dispose();
			p					= null;

			this.Application.StopAnimate();            
		}

		#endregion

		/// <summary>
		/// Faire une recherche
		/// </summary>
		/// <param name="text">Texte de la recherche</param>
		private void Search(string text)
		{
			this.Application.Animate(AnimationType.Search);
			// Déliée le temps du remplissage : remplie depuis vide, la grille en lecture seule de Mono ne suivait plus la ligne touchée
			m_grid.DataSource	= null;
			this.ClearDataTable();

			// "*" means every wine in the collection; any other text goes through the cellar's
			// Find, and each result carries its wine.
			if (text == "*")
				this.CreateDataSource();
			else
			{
				WineResults	rs	= Application.ActiveCellar.Find(text);

				// BeginLoadData suspends notifications, index upkeep and constraints while many
				// rows are added.
				m_table.BeginLoadData();

				for (int i = 0; i < rs.Count; i++)
					this.AddRow(rs[i].Wine);

				m_table.EndLoadData();
			}
			// Rebinding after the fill makes the grid pick up the new rows.
			m_grid.DataSource	= m_table;
			
			// Lets pending window messages run, so the grid redraws before the animation stops.
			System.Windows.Forms.Application.DoEvents();

			this.Application.StopAnimate();
		}

		/// <summary>
		/// Focus la fenêtre
		/// </summary>
		internal override void FireActivate()
		{
			base.FireActivate ();

			// The column array, table and data must exist before binding, and the binding must
			// exist before the styles and the saved layout are applied.
			if (!m_columnsCreated)
			{
				m_columnsCreated			= true;
				this.CreateColumnsArray();
				this.CreateDataTable();
				this.CreateDataSource();

				m_grid.DataSource	= m_table;
				CreateColumns();

				// The saved layout is loaded after the columns exist, so there are columns for it
				// to apply to.
				this.m_gridHelper			= new WineGridHelper(m_grid);
				this.m_gridHelper.Load(this.Application.Path + "WineGrid.xml");
			}
		}

		/// <summary>
		/// Création des colonnes
		/// </summary>
		private void CreateColumns()
		{
			DataGridTableStyle ts		= new DataGridTableStyle();
			ts.MappingName				= "WineList";

			// Covers indices 0 to 25, so SystemUid gets no column.
			for (int i = 0; i < COLUMNS; i++)
			{
				DataGridTextBoxColumn tbc		= new DataGridTextBoxColumn();
				// DBNull cells show blank instead of the default null text.
				tbc.NullText					= String.Empty;
				tbc.MappingName					= this.dataGridColumns[i, 2];
				// Widths are stored as strings and parsed here.
				tbc.Width						= Convert.ToInt32(this.dataGridColumns[i, 1]);
				tbc.HeaderText					= this.dataGridColumns[i, 2];
                ts.GridColumnStyles.Add(tbc);
			}

			// Clearing first leaves the grid with a single style for "WineList".
			m_grid.TableStyles.Clear();
			m_grid.TableStyles.Add(ts);
			m_grid.UserInit();
		}

		private void m_searchButton_Click(object sender, EventArgs e)
		{
			// Turns the soft keyboard off before searching.
			this.Application.SipEnabled					= false;
			this.PrepareSearchQuery();
		}

		private void PrepareSearchQuery()
		{
			// The text is trimmed, and an empty box becomes "*", which Search treats as all wines.
			// For example, "  merlot " searches "merlot" and rewrites the box to "merlot"; a blank
			// box searches "*" and then shows "*".
			string text							= m_searchText.Text.Trim();

			if (text == String.Empty)
				text							= "*";

			this.Search(text);

			if (text != m_searchText.Text)
				m_searchText.Text				= text;
		}

		/// <summary>
		/// Objet sélectionné
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_grid_BaseObjectSelect(object sender, BaseObjectEventArgs e)
		{
			// The row index is checked against the table size, and the row is read through
			// DefaultView so that a sorted view still maps to the right data row.
			if (m_grid.CurrentRowIndex > -1 && m_table.Rows.Count > m_grid.CurrentRowIndex)
			{
				string uid			= m_table.DefaultView[m_grid.CurrentRowIndex].Row["SystemUid"].ToString();
				ObjectCollection c	= this.Application.ActiveCellar.GetCollection((int)ObjectType.Wine);

				// The lookup is by uid; a wine no longer in the collection gives null and the
				// warning message below.
				Wine w				= (Wine)c.Get(uid);

				if (w != null)
				{
					Application.SetCursor(true);
					
					// The busy cursor covers getting and showing the wine window; a null window is
					// skipped.
					IWineWindow wineWindow	= (IWineWindow)this.Application.GetWindow(WindowType.Wine, w);

					if (wineWindow != null)
						wineWindow.Show();
					
					Application.SetCursor(false);
				}
				else
					this.Application.ShowMessage("Impossible d'ouvrir la fiche.\nLe vin demandé est introuvable.", MessageBoxIcon.Warning, MessageBoxButtons.OK);
			}
		}

		private void OnSizeChanged(object sender, EventArgs e)
		{
			this.EnsureControlsVisible();
		}
	}
}
