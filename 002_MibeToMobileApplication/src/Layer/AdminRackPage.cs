/*
 * A Windows CE form for editing the racks of the active cellar. A combo lists a creation entry
 * followed by the cellar's racks, and each selection builds a fresh RackBuilder (empty or from the
 * rack) that feeds the RackBuilderPanel preview. Size and spacing typed in the properties tab only
 * reach the preview through ApplyCounters, when the preview tab is shown or on save, and refused
 * input is rolled back to the accepted values. Saving writes the name, saves the builder, binds
 * the cells, then reloads the list so the saved rack is reselected. Layout is recomputed on
 * screen-size, resize and input panel changes, and the builder is closed when the form closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using MibeTo.Mobile.Framework;
using MibeTo.Mobile.Application.Component;

namespace MibeTo.Mobile.Application.Layer
{
	/// <summary>
	/// Gestion des emplacements (rangements) :
	/// - Choix d'un emplacement existant ou création d'un nouvel emplacement
	/// - Nom, nombre de lignes et de colonnes, espacement, type et nommage
	/// - Aperçu (un emplacement touché est exclu ou rétabli)
	/// - Enregistrement par le RackBuilder du framework
	/// La suppression d'un emplacement reste dans la fenêtre "Ma cave".
	/// </summary>
	public class AdminRackPage : System.Windows.Forms.Form
	{
		/// <summary>
		/// Always item 0 of cmbRacks; IsNew and Selected depend on every real rack sitting at index
		/// 1 or above.
		/// </summary>
		private const string NEW_RACK = "<Nouvel emplacement>";

		#region Controls
		private System.Windows.Forms.MainMenu dummyMenu;
		/// <summary>
		/// Only used to read the input panel state and height for layout; its EnabledChanged
		/// re-runs EnsureControlLocation.
		/// </summary>
		private Microsoft.WindowsCE.Forms.InputPanel sipDummy;
		private System.Windows.Forms.Label lblRack;
		private System.Windows.Forms.ComboBox cmbRacks;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabProperties;
		private System.Windows.Forms.TabPage tabPreview;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblSize;
		private System.Windows.Forms.TextBox txtRows;
		private System.Windows.Forms.Label lblRows;
		private System.Windows.Forms.TextBox txtColumns;
		private System.Windows.Forms.Label lblColumns;
		private System.Windows.Forms.Label lblSpace;
		private System.Windows.Forms.TextBox txtRowSpace;
		private System.Windows.Forms.Label lblRowSpace;
		private System.Windows.Forms.TextBox txtColumnSpace;
		private System.Windows.Forms.Label lblColumnSpace;
		private System.Windows.Forms.Label lblRackType;
		private System.Windows.Forms.ComboBox cmbRackType;
		private System.Windows.Forms.Label lblNaming;
		private System.Windows.Forms.ComboBox cmbNaming;
		private System.Windows.Forms.Label lblPreview;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnClose;
		#endregion

		private IApplication m_application = null;
		private OCLabelTitle m_title = null;
		private Line m_line1 = null;
		private Line m_line2 = null;
		private RackBuilderPanel m_panel = null;
		/// <summary>
		/// Owned by this form: CloseBuilder closes it before each replacement and when the form
		/// closes.
		/// </summary>
		private RackBuilder m_builder = null;
		/// <summary>
		/// True while SetActiveRack fills the type and naming combos, so their SelectedIndexChanged
		/// handlers do not push the loaded values back into the preview.
		/// </summary>
		private bool m_loading = false;
		/// <summary>
		/// Becomes true after any save in this session and stays true; btnClose_Click turns it into
		/// DialogResult.OK.
		/// </summary>
		private bool m_saved = false;
		/// <summary>
		/// Last accepted spacing, kept at 1 or more; ShowCounters writes these back into the text
		/// boxes when input is refused.
		/// </summary>
		private int m_rowSpace = 1;
		private int m_columnSpace = 1;

		public AdminRackPage(IApplication application, Rack rack)
		{
			InitializeComponent();

			m_application = application;
			// Detached in OnClosing; removing a new delegate works because delegates compare by
			// target and method.
			m_application.DeviceManager.ScreenSizeChanged += new EventHandler(OnScreenSizeChanged);

			m_line1 = new Line();
			m_line1.Size = new Size(this.Width, 1);
			m_line1.Location = new Point(0, 23);
			m_line1.BackColor = Color.Black;
			this.Controls.Add(m_line1);

			m_line2 = new Line();
			m_line2.Size = new Size(this.Width, 1);
			m_line2.BackColor = Color.Black;
			this.Controls.Add(m_line2);

			m_title = new OCLabelTitle();
			m_title.Text = "Gestion des emplacements";
			m_title.Font = Utility.GetThemeFont();
			m_title.Size = new Size(this.Width, 24);
			m_title.ForeColor = Utility.GetForeColor();
			m_title.Location = new Point(0, 0);
			this.Controls.Add(m_title);

			m_panel = new RackBuilderPanel(m_application);
			// Placed at y 18, just below lblPreview (y 1, height 16) on the preview tab.
			m_panel.Location = new Point(0, 18);
			this.tabPreview.Controls.Add(m_panel);

			// SetControlFont only walks direct children, so each tab page is passed on its own.
			SetControlFont(this);
			SetControlFont(this.tabProperties);
			SetControlFont(this.tabPreview);

			Utility.PushRackType(cmbRackType);
			Utility.PushNamingType(cmbNaming);

			// Must follow the creation of m_panel: selecting an entry fires
			// cmbRacks_SelectedIndexChanged, which calls SetActiveRack and uses the panel.
			LoadRacks(rack);
			EnsureControlLocation();
			this.Resize += new EventHandler(OnScreenSizeChanged);
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			m_application.DeviceManager.ScreenSizeChanged -= new EventHandler(OnScreenSizeChanged);
			// The builder is closed before base closing, so no builder stays open after the form
			// is gone.
			CloseBuilder();
			base.OnClosing (e);
		}

		protected override void Dispose( bool disposing )
		{
			this.sipDummy.EnabledChanged -= new EventHandler(sipDummy_EnabledChanged);
			this.sipDummy.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.dummyMenu = new System.Windows.Forms.MainMenu();
			this.sipDummy = new Microsoft.WindowsCE.Forms.InputPanel();
			this.lblRack = new System.Windows.Forms.Label();
			this.cmbRacks = new System.Windows.Forms.ComboBox();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabProperties = new System.Windows.Forms.TabPage();
			this.tabPreview = new System.Windows.Forms.TabPage();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblSize = new System.Windows.Forms.Label();
			this.txtRows = new System.Windows.Forms.TextBox();
			this.lblRows = new System.Windows.Forms.Label();
			this.txtColumns = new System.Windows.Forms.TextBox();
			this.lblColumns = new System.Windows.Forms.Label();
			this.lblSpace = new System.Windows.Forms.Label();
			this.txtRowSpace = new System.Windows.Forms.TextBox();
			this.lblRowSpace = new System.Windows.Forms.Label();
			this.txtColumnSpace = new System.Windows.Forms.TextBox();
			this.lblColumnSpace = new System.Windows.Forms.Label();
			this.lblRackType = new System.Windows.Forms.Label();
			this.cmbRackType = new System.Windows.Forms.ComboBox();
			this.lblNaming = new System.Windows.Forms.Label();
			this.cmbNaming = new System.Windows.Forms.ComboBox();
			this.lblPreview = new System.Windows.Forms.Label();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			// 
			// lblRack
			// 
			this.lblRack.Location = new System.Drawing.Point(4, 30);
			this.lblRack.Size = new System.Drawing.Size(76, 20);
			this.lblRack.Text = "Emplacement :";
			// 
			// cmbRacks
			// 
			this.cmbRacks.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbRacks.Location = new System.Drawing.Point(80, 27);
			this.cmbRacks.Size = new System.Drawing.Size(156, 22);
			this.cmbRacks.SelectedIndexChanged += new System.EventHandler(this.cmbRacks_SelectedIndexChanged);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabProperties);
			this.tabControl1.Controls.Add(this.tabPreview);
			this.tabControl1.Location = new System.Drawing.Point(0, 53);
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(240, 185);
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// tabProperties
			// 
			this.tabProperties.Controls.Add(this.lblName);
			this.tabProperties.Controls.Add(this.txtName);
			this.tabProperties.Controls.Add(this.lblSize);
			this.tabProperties.Controls.Add(this.txtRows);
			this.tabProperties.Controls.Add(this.lblRows);
			this.tabProperties.Controls.Add(this.txtColumns);
			this.tabProperties.Controls.Add(this.lblColumns);
			this.tabProperties.Controls.Add(this.lblSpace);
			this.tabProperties.Controls.Add(this.txtRowSpace);
			this.tabProperties.Controls.Add(this.lblRowSpace);
			this.tabProperties.Controls.Add(this.txtColumnSpace);
			this.tabProperties.Controls.Add(this.lblColumnSpace);
			this.tabProperties.Controls.Add(this.lblRackType);
			this.tabProperties.Controls.Add(this.cmbRackType);
			this.tabProperties.Controls.Add(this.lblNaming);
			this.tabProperties.Controls.Add(this.cmbNaming);
			this.tabProperties.Location = new System.Drawing.Point(0, 0);
			this.tabProperties.Size = new System.Drawing.Size(240, 162);
			this.tabProperties.Text = "Propriétés";
			// 
			// tabPreview
			// 
			this.tabPreview.Controls.Add(this.lblPreview);
			this.tabPreview.Location = new System.Drawing.Point(0, 0);
			this.tabPreview.Size = new System.Drawing.Size(240, 162);
			this.tabPreview.Text = "Aperçu";
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(4, 8);
			this.lblName.Size = new System.Drawing.Size(72, 20);
			this.lblName.Text = "Nom :";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(80, 6);
			this.txtName.MaxLength = 50;
			this.txtName.Size = new System.Drawing.Size(150, 20);
			this.txtName.Text = "";
			// 
			// lblSize
			// 
			this.lblSize.Location = new System.Drawing.Point(4, 36);
			this.lblSize.Size = new System.Drawing.Size(72, 20);
			this.lblSize.Text = "Taille :";
			// 
			// txtRows
			// 
			this.txtRows.Location = new System.Drawing.Point(80, 34);
			this.txtRows.MaxLength = 3;
			this.txtRows.Size = new System.Drawing.Size(40, 20);
			this.txtRows.Text = "";
			// 
			// lblRows
			// 
			this.lblRows.Location = new System.Drawing.Point(122, 36);
			this.lblRows.Size = new System.Drawing.Size(28, 20);
			this.lblRows.Text = "lig.";
			// 
			// txtColumns
			// 
			this.txtColumns.Location = new System.Drawing.Point(152, 34);
			this.txtColumns.MaxLength = 3;
			this.txtColumns.Size = new System.Drawing.Size(40, 20);
			this.txtColumns.Text = "";
			// 
			// lblColumns
			// 
			this.lblColumns.Location = new System.Drawing.Point(194, 36);
			this.lblColumns.Size = new System.Drawing.Size(36, 20);
			this.lblColumns.Text = "col.";
			// 
			// lblSpace
			// 
			this.lblSpace.Location = new System.Drawing.Point(4, 64);
			this.lblSpace.Size = new System.Drawing.Size(72, 20);
			this.lblSpace.Text = "Espacement :";
			// 
			// txtRowSpace
			// 
			this.txtRowSpace.Location = new System.Drawing.Point(80, 62);
			this.txtRowSpace.MaxLength = 3;
			this.txtRowSpace.Size = new System.Drawing.Size(40, 20);
			this.txtRowSpace.Text = "";
			// 
			// lblRowSpace
			// 
			this.lblRowSpace.Location = new System.Drawing.Point(122, 64);
			this.lblRowSpace.Size = new System.Drawing.Size(28, 20);
			this.lblRowSpace.Text = "lig.";
			// 
			// txtColumnSpace
			// 
			this.txtColumnSpace.Location = new System.Drawing.Point(152, 62);
			this.txtColumnSpace.MaxLength = 3;
			this.txtColumnSpace.Size = new System.Drawing.Size(40, 20);
			this.txtColumnSpace.Text = "";
			// 
			// lblColumnSpace
			// 
			this.lblColumnSpace.Location = new System.Drawing.Point(194, 64);
			this.lblColumnSpace.Size = new System.Drawing.Size(36, 20);
			this.lblColumnSpace.Text = "col.";
			// 
			// lblRackType
			// 
			this.lblRackType.Location = new System.Drawing.Point(4, 92);
			this.lblRackType.Size = new System.Drawing.Size(72, 20);
			this.lblRackType.Text = "Type :";
			// 
			// cmbRackType
			// 
			this.cmbRackType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbRackType.Location = new System.Drawing.Point(80, 90);
			this.cmbRackType.Size = new System.Drawing.Size(150, 22);
			this.cmbRackType.SelectedIndexChanged += new System.EventHandler(this.cmbRackType_SelectedIndexChanged);
			// 
			// lblNaming
			// 
			this.lblNaming.Location = new System.Drawing.Point(4, 120);
			this.lblNaming.Size = new System.Drawing.Size(72, 20);
			this.lblNaming.Text = "Nommage :";
			// 
			// cmbNaming
			// 
			this.cmbNaming.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbNaming.Location = new System.Drawing.Point(80, 118);
			this.cmbNaming.Size = new System.Drawing.Size(150, 22);
			this.cmbNaming.SelectedIndexChanged += new System.EventHandler(this.cmbNaming_SelectedIndexChanged);
			// 
			// lblPreview
			// 
			this.lblPreview.Location = new System.Drawing.Point(2, 1);
			this.lblPreview.Size = new System.Drawing.Size(236, 16);
			this.lblPreview.Text = "Touchez une case pour l'exclure ou la rétablir.";
			// 
			// sipDummy
			// 
			this.sipDummy.EnabledChanged += new System.EventHandler(this.sipDummy_EnabledChanged);
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(156, 242);
			this.btnSave.Size = new System.Drawing.Size(80, 22);
			this.btnSave.Text = "Enregistrer";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(72, 242);
			this.btnClose.Size = new System.Drawing.Size(80, 22);
			this.btnClose.Text = "Fermer";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// AdminRackPage
			// 
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.lblRack);
			this.Controls.Add(this.cmbRacks);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnClose);
			this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular);
			this.Menu = this.dummyMenu;
			this.Text = "Emplacements";

		}
		#endregion

		#region Public
		private bool IsNew
		{
			// Index 0 is the NEW_RACK text, not a Rack object.
			get { return cmbRacks.SelectedIndex == 0; }
		}

		/// <summary>
		/// Emplacement en cours d'édition (null pour un nouvel emplacement non enregistré)
		/// </summary>
		public Rack Selected
		{
			get
			{
				// Both index 0 (creation entry) and -1 (no selection) give null.
				if (cmbRacks.SelectedIndex > 0)
					return (Rack)cmbRacks.Items[cmbRacks.SelectedIndex];
				return null;
			}
		}
		#endregion

		#region Rack builder
		private void CloseBuilder()
		{
			if (m_builder != null)
			{
				m_builder.Close();
				m_builder = null;
			}
		}
		#endregion

		#region User Controls
		/// <summary>
		/// Sets the regular theme font on direct TextBox, Label, Button and ComboBox children only;
		/// nested containers are not walked.
		/// </summary>
		private void SetControlFont(Control parent)
		{
			for (int i = 0; i < parent.Controls.Count; i++) 
			{
				if (parent.Controls[i] is TextBox || parent.Controls[i] is Label ||
					parent.Controls[i] is Button || parent.Controls[i] is ComboBox) 
				{
					parent.Controls[i].Font = Utility.GetThemeFontRegular();
				}
			}
		}

		private void LoadRacks(Rack select)
		{
			// Detached while the list is rebuilt so Clear and Add cannot run SetActiveRack on a
			// half-filled list.
			cmbRacks.SelectedIndexChanged -= new EventHandler(cmbRacks_SelectedIndexChanged);
			cmbRacks.Items.Clear();
			cmbRacks.Items.Add(NEW_RACK);

			int index = 0;
			// A null collection leaves only the creation entry, so index stays 0 and a new rack is
			// edited.
			ObjectCollection racks = m_application.ActiveCellar.GetCollection((ushort)ObjectType.Rack);
			if (racks != null)
			{
				for (int i = 0; i < racks.Count; i++)
				{
					cmbRacks.Items.Add(racks[i]);
					// The offset of one comes from NEW_RACK: a match on racks[2] gives index 3. A
					// select that matches no rack leaves index 0.
					if (select != null && select.SystemUID == racks[i].SystemUID)
						index = i + 1;
				}
			}
			// Par défaut le premier emplacement existant, sinon la création
			if (select == null && cmbRacks.Items.Count > 1)
				index = 1;

			cmbRacks.SelectedIndexChanged += new EventHandler(cmbRacks_SelectedIndexChanged);
			// Resetting to -1 first forces SelectedIndexChanged even when index equals the current
			// selection, as after saving the same rack, so SetActiveRack always runs again; the
			// handler ignores -1.
			cmbRacks.SelectedIndex = -1;
			cmbRacks.SelectedIndex = index;
		}

		private void SetActiveRack(Rack rack)
		{
			CloseBuilder();
			// A new rack is built against the active cellar, an existing one from its own data.
			m_builder = (rack == null) ? new RackBuilder(m_application.ActiveCellar) : new RackBuilder(rack);
			m_panel.SetDatasource(m_builder);
			if (rack == null)
			{
				// Un nouvel emplacement n'a encore aucune case : toutes sont à créer, aucune n'est exclue.
				m_panel.Component.ForceToRefresh();
			}

			// Un espacement nul (ancien fichier) est ramené à 1 : l'aperçu et la cave divisent par l'espacement
			m_rowSpace = Math.Max((int)m_builder.Rack.RowSpace, 1);
			m_columnSpace = Math.Max((int)m_builder.Rack.ColumnSpace, 1);
			// Spacing is applied to the preview before the counters are shown, so ShowCounters
			// displays the clamped values.
			m_panel.Component.SetInterval(m_rowSpace, m_columnSpace);

			// Guard stays on only while the combos are set; the handlers check it to skip
			// rebuilding the preview.
			m_loading = true;
			txtName.Text = m_builder.Rack.Name.TrimEnd();
			// Rows and columns are read from the panel component, so this must run after
			// SetDatasource.
			ShowCounters();
			Utility.Select(cmbRackType, m_builder.Rack.RackType);
			Utility.Select(cmbNaming, m_builder.Rack.NamingType);
			m_loading = false;

			RefreshPreview();
		}

		private void RefreshPreview()
		{
			// Also ends the SuspendPaint opened by ApplyCounters and the combo handlers.
			m_panel.Component.DetermineControlSize();
			m_panel.Component.ResumePaint(true);
			m_panel.EnsureScrollBars();
		}

		private void ShowCounters()
		{
			txtRows.Text = m_panel.Component.Rows.ToString();
			txtColumns.Text = m_panel.Component.Columns.ToString();
			txtRowSpace.Text = m_rowSpace.ToString();
			txtColumnSpace.Text = m_columnSpace.ToString();
		}

		private int ReadCounter(TextBox txt)
		{
			// Unparsable text gives -1, and any value above 255 also gives -1 because SetRows and
			// SetColumns take a byte: "300" becomes -1, " 12 " becomes 12.
			int value = Utility.TryParse(txt.Text.Trim(), -1);
			return (value <= byte.MaxValue) ? value : -1;
		}

		/// <summary>
		/// Reporte la taille et l'espacement saisis sur l'aperçu (à l'affichage de l'aperçu et à l'enregistrement).
		/// </summary>
		/// <returns>false si la saisie est refusée : le message est affiché et les valeurs acceptées sont rétablies</returns>
		private bool ApplyCounters()
		{
			int rows = ReadCounter(txtRows);
			int columns = ReadCounter(txtColumns);
			int rowSpace = ReadCounter(txtRowSpace);
			int columnSpace = ReadCounter(txtColumnSpace);

			string message = null;
			// Checks run in order of format, spacing, then size, so rows 0 with spacing 0 reports
			// the spacing message.
			if (rows < 0 || columns < 0 || rowSpace < 0 || columnSpace < 0)
				message = "Le nombre de lignes, de colonnes et l'espacement doivent être des nombres entiers (255 au plus).";
			else if (rowSpace < 1 || columnSpace < 1)
				message = "L'espacement doit être d'au moins 1.";
			else if (rows < 1 || columns < 1)
				message = "Un emplacement doit avoir au moins une ligne et une colonne.";

			m_panel.Component.SuspendPaint();
			// Columns are tried only if rows were accepted, and spacing is stored only if both
			// were; rows already accepted stay applied when columns are refused.
			if (message == null && !m_panel.Component.SetRows((byte)rows))
				message = "Impossible de retirer ces lignes : des bouteilles y sont rangées.";
			if (message == null && !m_panel.Component.SetColumns((byte)columns))
				message = "Impossible de retirer ces colonnes : des bouteilles y sont rangées.";
			if (message == null)
			{
				m_rowSpace = rowSpace;
				m_columnSpace = columnSpace;
				m_panel.Component.SetInterval(m_rowSpace, m_columnSpace);
			}
			// Runs on every path: refused text is replaced by what the panel and stored spacing
			// actually hold.
			ShowCounters();
			RefreshPreview();

			if (message != null)
			{
				// The message appears after the preview has been repainted with the restored
				// values.
				ShowWarningMessage(message);
				return false;
			}
			return true;
		}

		private void ShowWarningMessage(string message)
		{
			MessageBox.Show(message, "MibeTo", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
		}

		/// <summary>
		/// Enregistre l'emplacement et ses cases (les nouvelles cases sont créées, les cases exclues supprimées),
		/// avec la taille acceptée par ApplyCounters.
		/// </summary>
		private void SaveRack()
		{
			// A blank name stops the save before anything is written to the builder.
			if (txtName.Text.Trim().Length == 0)
			{
				ShowWarningMessage("Le nom de l'emplacement est obligatoire.");
				return;
			}
			m_panel.Component.SetName(txtName.Text.Trim());
			m_panel.Component.BindDataToRackBuilder();
			// Cells are bound only after the builder has been saved.
			m_builder.Save();

			// Crée et enregistre chaque nouvelle case puis prévient la fenêtre "Ma cave" (Rack.Change)
			m_panel.Component.BindItemsToRackBuilder();
			m_saved = true;
			// Rebuilds the list so a newly created rack appears and is reselected, which also
			// recreates the builder through SetActiveRack.
			LoadRacks(m_builder.Rack);
		}
		#endregion

		#region Events
		private void cmbRacks_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// -1 comes from the reset in LoadRacks.
			if (cmbRacks.SelectedIndex < 0)
				return;
			m_application.SetCursor(true);
			SetActiveRack(IsNew ? null : Selected);
			m_application.SetCursor(false);
		}

		private void cmbRackType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Skipped while SetActiveRack loads values or before any rack is active.
			if (m_loading || m_builder == null)
				return;

			m_panel.Component.SuspendPaint();
			m_panel.Component.SetRackType(Utility.GetRackType(cmbRackType));
			RefreshPreview();
		}

		private void cmbNaming_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (m_loading || m_builder == null)
				return;

			m_panel.Component.SuspendPaint();
			m_panel.Component.SetNamingType(Utility.GetNamingType(cmbNaming));
			RefreshPreview();
		}

		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index 1 is the preview tab. The result is ignored here: a refused entry still shows
			// the preview with restored values.
			if (tabControl1.SelectedIndex == 1 && m_builder != null)
			{
				ApplyCounters();
			}
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Nothing is saved unless the counters were accepted.
			if (m_builder == null || !ApplyCounters())
				return;

			m_application.SetCursor(true);
			SaveRack();
			m_application.SetCursor(false);
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes the modal form; OK is returned if any save happened,
			// even if later edits were not saved.
			this.DialogResult = m_saved ? DialogResult.OK : DialogResult.Cancel;
		}
		#endregion

		#region Dynamics
		private void EnsureControlLocation()
		{
			// The usable bottom excludes the input panel when it is shown.
			int bottom = this.ClientSize.Height;
			if (sipDummy.Enabled)
			{
				bottom -= sipDummy.Bounds.Height;
			}

			m_title.Width = this.ClientSize.Width;
			m_line1.Width = this.ClientSize.Width;
			m_line2.Width = this.ClientSize.Width;
			Utility.SetControlWidth(cmbRacks, this.ClientSize.Width - cmbRacks.Left - 4);

			// Buttons are anchored bottom-right: with width 240 and bottom 268, btnSave goes to
			// (156, 243) and btnClose to (72, 243).
			btnSave.Location = new Point(this.ClientSize.Width - btnSave.Width - 4, bottom - btnSave.Height - 3);
			btnClose.Location = new Point(btnSave.Left - btnClose.Width - 4, btnSave.Top);
			m_line2.Location = new Point(0, btnSave.Top - 4);
			// The tab control fills down to m_line2 but never below 60 pixels.
			tabControl1.Size = new Size(this.ClientSize.Width, Math.Max(m_line2.Top - tabControl1.Top - 1, 60));

			int width = tabProperties.ClientSize.Width - txtName.Left - 6;
			Utility.SetControlWidth(txtName, width);
			Utility.SetControlWidth(cmbRackType, width);
			Utility.SetControlWidth(cmbNaming, width);

			lblPreview.Width = tabPreview.ClientSize.Width - 4;
			// The preview panel fills the tab under lblPreview, at least 20 pixels high.
			m_panel.Size = new Size(tabPreview.ClientSize.Width, Math.Max(tabPreview.ClientSize.Height - m_panel.Top, 20));
		}

		private void sipDummy_EnabledChanged(object sender, System.EventArgs e)
		{
			EnsureControlLocation();
		}

		private void OnScreenSizeChanged(object sender, EventArgs e) 
		{
			EnsureControlLocation();
		}
		#endregion
	}
}
