/*
 * Lets the user create, edit and delete custom legends held in the application's shared legend
 * collection. The constructor adds divider lines and a title, takes the collection from the
 * OCApplication's Legends, fills the two condition-type combos and the legend list, then lays out
 * the controls. Choosing an entry in cmbLstLegend clears the form and, for an existing legend,
 * loads it through SetActiveLegend. Saving builds either a single legend or a MultipleLegend of
 * two conditions, removes the edited entry, appends the new one and reloads the list. Closing the
 * form persists the collection. The editing panel panLegend sits inside panel1 and scrolls by
 * moving its Top with the scroll bar.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MibeTo.Mobile.Application.Layer
{
	/// <summary>
	/// Définition des légendes personnalisées :
	/// - Formulaire de saisie de la condition
	/// - Sélection de la couleur
	/// - Nom de la légende
	/// - Enregistrement et suppression de la légende
	/// </summary>
	public class AdminLegendPage : System.Windows.Forms.Form 
	{
		/// <summary>
		/// Width kept free for the labels on the left of panLegend; every input gets panLegend's
		/// width minus this, e.g. 220 − 100 = 120.
		/// </summary>
		private const int PADDING_X = 100;
		

		#region Controls	
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.VScrollBar vScrollBar1;
		/// <summary>
		/// Live collection owned by the application, not a copy made here: adds and removes change
		/// it directly, and OnClosing saves it.
		/// </summary>
		private LegendCollection m_datasource;
		private System.Windows.Forms.MainMenu dummyMenu;
		private Microsoft.WindowsCE.Forms.InputPanel sipDummy;
		private Line l2;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Panel panLegend;
		private System.Windows.Forms.ComboBox cmbLstLegend;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnChooseColor;
		private System.Windows.Forms.PictureBox userColor;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox txtElseValue;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ComboBox cmbElseLegendType;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox txtIfValue;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox cmbIfLegendType;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtIndex;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtLegendName;
		private System.Windows.Forms.Label label2;
		#endregion


		private IApplication m_application = null;
		private MibeTo.Mobile.Application.Component.OCLabelTitle title	= null;

		/// <summary>
		/// Colour of the legend being edited. It starts as red, ClearControls resets it to red, and
		/// SetActiveLegend or the colour dialog replace it.
		/// </summary>
		private Color m_color = Color.Red;

		internal AdminLegendPage(IApplication application)
		{
			InitializeComponent();

			m_application = application;
			m_application.DeviceManager.ScreenSizeChanged += new EventHandler(OnScreenSizeChanged);

			Line l1 = new Line();
			l1.Size = new Size(this.Width, 1);
			l1.Location = new Point(0, 23);
			l1.BackColor = Color.Black;
			this.Controls.Add(l1);

			l2 = new Line();
			l2.Size = new Size(this.Width, 1);
			l2.Location = new Point(0, 235);
			l2.BackColor = Color.Black;
			this.Controls.Add(l2);

			title = new Component.OCLabelTitle();
			title.Text = "Mise en forme automatique";
			title.Font = Utility.GetThemeFont();
			title.Size = new Size(this.Width, 24);
			title.ForeColor = Utility.GetForeColor();
			title.Location = new Point(0, 0);
			this.Controls.Add(title);
		
			// The cast throws InvalidCastException if the application passed in is not an
			// OCApplication.
			m_datasource = ((OCApplication)m_application).Legends.Legends;
			vScrollBar1.SmallChange = 10;
			vScrollBar1.LargeChange = 30;
			LoadCombo();
			// Selecting index 0, the empty placeholder, raises cmbLstLegend_SelectedIndexChanged,
			// which enables Save and disables Delete.
			LoadUserLegends(0);
			EnsureControlLocation();
			SetControlFont(this);
			SetControlFont(this.panLegend);

			// The designer places panLegend at −50; resetting it to 0 matches the scroll bar's
			// starting value of 0.
			panLegend.Top = 0;
			this.Resize += new EventHandler(OnScreenSizeChanged);
		}

		/// <summary>
		/// Detaches the screen-size handler and saves the legend collection every time the form
		/// closes, whether or not anything changed.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			m_application.DeviceManager.ScreenSizeChanged -= new EventHandler(OnScreenSizeChanged);
			m_application.Legends.PerformSave();
			base.OnClosing (e);
		}

		
		/// <summary>
		/// Client height minus 70 pixels reserved for the title and the button row.
		/// </summary>
		private int GetHeight() 
		{
			return this.ClientSize.Height - 70;
		}

		/// <summary>
		/// Resizes panel1 and the scroll bar to the client area. When the input panel is up, it
		/// also takes SIP_HEIGHT off both and lifts the buttons and bottom line to 110/115 pixels
		/// above the bottom instead of 30/35. The scroll maximum is panLegend height − panel1
		/// height + 30. For example, 300 − 200 + 30 = 130; with LargeChange 30 the scroll bar can
		/// reach 130 − 30 + 1 = 101, so the panel's bottom row (300 − 101 = 199) fits in the
		/// 200-pixel view.
		/// </summary>
		private void EnsureControlLocation()
		{
			title.Width = this.ClientSize.Width;
			this.vScrollBar1.Location = new Point(this.ClientSize.Width - this.vScrollBar1.Width, this.vScrollBar1.Top);
			this.panel1.Width = this.ClientSize.Width - this.vScrollBar1.Width;
			this.panLegend.Width = this.panel1.Width;

			if (sipDummy.Enabled) 
			{
				this.panel1.Height = this.GetHeight() - Constant.SIP_HEIGHT;
				this.vScrollBar1.Height = this.GetHeight() - Constant.SIP_HEIGHT;
				this.btnDelete.Location = new Point(this.ClientSize.Width - 82, this.ClientSize.Height - 110);
				this.btnSave.Location = new Point(this.ClientSize.Width - 164, this.ClientSize.Height - 110);
				l2.Location = new Point(0, this.ClientSize.Height - 115);
			}
			else 
			{
				this.panel1.Height = this.GetHeight();
				this.vScrollBar1.Height = this.GetHeight();
				this.btnSave.Location = new Point(this.ClientSize.Width - 164, this.ClientSize.Height - 30);
				this.btnDelete.Location = new Point(this.ClientSize.Width - 82, this.ClientSize.Height - 30);
				l2.Location = new Point(0, this.ClientSize.Height - 35);
			}
			
			int width = panLegend.Width - PADDING_X;
			Utility.SetControlWidth(cmbIfLegendType, width);
			Utility.SetControlWidth(cmbLstLegend, width);
			Utility.SetControlWidth(cmbElseLegendType, width);
			Utility.SetControlWidth(txtElseValue, width);
			Utility.SetControlWidth(txtIfValue, width);
			Utility.SetControlWidth(txtIndex, width);
			Utility.SetControlWidth(txtLegendName, width);
			vScrollBar1.Maximum = panLegend.Height - panel1.Height + 30;
		}

		/// <summary>
		/// Only direct children are visited, so panLegend's inputs need a separate call with
		/// panLegend as the parent.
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

		/// <summary>
		/// Detaches the input-panel handler wired in InitializeComponent; Dispose only disposes the
		/// input panel without detaching it.
		/// </summary>
		internal void DeleteEvents()
		{
			this.sipDummy.EnabledChanged -= new EventHandler(sipDummy_EnabledChanged);
		}
	
		protected override void Dispose( bool disposing )
		{
			this.sipDummy.Dispose();
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer layout. panLegend's −50 top and the button positions are later overridden by
		/// the constructor and EnsureControlLocation. Delete starts disabled.
		/// </summary>
		private void InitializeComponent()
		{
			this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panLegend = new System.Windows.Forms.Panel();
			this.cmbLstLegend = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnChooseColor = new System.Windows.Forms.Button();
			this.userColor = new System.Windows.Forms.PictureBox();
			this.label8 = new System.Windows.Forms.Label();
			this.txtElseValue = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.cmbElseLegendType = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.txtIfValue = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.cmbIfLegendType = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtIndex = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtLegendName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.dummyMenu = new System.Windows.Forms.MainMenu();
			this.sipDummy = new Microsoft.WindowsCE.Forms.InputPanel();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			// 
			// vScrollBar1
			// 
			this.vScrollBar1.Location = new System.Drawing.Point(224, 24);
			this.vScrollBar1.Maximum = 91;
			this.vScrollBar1.Size = new System.Drawing.Size(13, 208);
			this.vScrollBar1.ValueChanged += new System.EventHandler(this.vScrollBar1_ValueChanged);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.panLegend);
			this.panel1.Location = new System.Drawing.Point(0, 32);
			this.panel1.Size = new System.Drawing.Size(224, 200);
			// 
			// panLegend
			// 
			this.panLegend.Controls.Add(this.cmbLstLegend);
			this.panLegend.Controls.Add(this.label1);
			this.panLegend.Controls.Add(this.btnChooseColor);
			this.panLegend.Controls.Add(this.userColor);
			this.panLegend.Controls.Add(this.label8);
			this.panLegend.Controls.Add(this.txtElseValue);
			this.panLegend.Controls.Add(this.label6);
			this.panLegend.Controls.Add(this.cmbElseLegendType);
			this.panLegend.Controls.Add(this.label7);
			this.panLegend.Controls.Add(this.txtIfValue);
			this.panLegend.Controls.Add(this.label5);
			this.panLegend.Controls.Add(this.cmbIfLegendType);
			this.panLegend.Controls.Add(this.label4);
			this.panLegend.Controls.Add(this.txtIndex);
			this.panLegend.Controls.Add(this.label3);
			this.panLegend.Controls.Add(this.txtLegendName);
			this.panLegend.Controls.Add(this.label2);
			this.panLegend.Location = new System.Drawing.Point(2, -50);
			this.panLegend.Size = new System.Drawing.Size(220, 300);
			// 
			// cmbLstLegend
			// 
			this.cmbLstLegend.Location = new System.Drawing.Point(88, 4);
			this.cmbLstLegend.Size = new System.Drawing.Size(128, 22);
			this.cmbLstLegend.SelectedIndexChanged += new System.EventHandler(this.cmbLstLegend_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular);
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Size = new System.Drawing.Size(64, 20);
			this.label1.Text = "Légende :";
			// 
			// btnChooseColor
			// 
			this.btnChooseColor.Location = new System.Drawing.Point(64, 264);
			this.btnChooseColor.Size = new System.Drawing.Size(144, 20);
			this.btnChooseColor.Text = "Modifier la couleur";
			this.btnChooseColor.Click += new System.EventHandler(this.btnChooseColor_Click);
			// 
			// userColor
			// 
			this.userColor.Location = new System.Drawing.Point(8, 256);
			this.userColor.Size = new System.Drawing.Size(40, 32);
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(8, 232);
			this.label8.Size = new System.Drawing.Size(144, 20);
			this.label8.Text = "Alors mettre mes vins en ";
			// 
			// txtElseValue
			// 
			this.txtElseValue.Location = new System.Drawing.Point(88, 200);
			this.txtElseValue.Size = new System.Drawing.Size(128, 20);
			this.txtElseValue.Text = "";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 200);
			this.label6.Size = new System.Drawing.Size(64, 20);
			this.label6.Text = "est égal à";
			// 
			// cmbElseLegendType
			// 
			this.cmbElseLegendType.Location = new System.Drawing.Point(88, 168);
			this.cmbElseLegendType.Size = new System.Drawing.Size(128, 22);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(8, 168);
			this.label7.Size = new System.Drawing.Size(80, 20);
			this.label7.Text = "Et (facultatif)";
			// 
			// txtIfValue
			// 
			this.txtIfValue.Location = new System.Drawing.Point(88, 136);
			this.txtIfValue.Size = new System.Drawing.Size(128, 20);
			this.txtIfValue.Text = "";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 136);
			this.label5.Size = new System.Drawing.Size(64, 20);
			this.label5.Text = "est égal à";
			// 
			// cmbIfLegendType
			// 
			this.cmbIfLegendType.Location = new System.Drawing.Point(88, 104);
			this.cmbIfLegendType.Size = new System.Drawing.Size(128, 22);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 104);
			this.label4.Size = new System.Drawing.Size(32, 20);
			this.label4.Text = "Si";
			// 
			// txtIndex
			// 
			this.txtIndex.Location = new System.Drawing.Point(88, 72);
			this.txtIndex.Size = new System.Drawing.Size(128, 20);
			this.txtIndex.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 72);
			this.label3.Size = new System.Drawing.Size(72, 20);
			this.label3.Text = "Classement";
			// 
			// txtLegendName
			// 
			this.txtLegendName.Location = new System.Drawing.Point(88, 40);
			this.txtLegendName.Size = new System.Drawing.Size(128, 20);
			this.txtLegendName.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Size = new System.Drawing.Size(48, 20);
			this.label2.Text = "Nom";
			// 
			// sipDummy
			// 
			this.sipDummy.EnabledChanged += new System.EventHandler(this.sipDummy_EnabledChanged);
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(56, 240);
			this.btnSave.Text = "Enregistrer";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Enabled = false;
			this.btnDelete.Location = new System.Drawing.Point(144, 240);
			this.btnDelete.Text = "Supprimer";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// AdminLegendPage
			// 
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.vScrollBar1);
			this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular);
			this.Menu = this.dummyMenu;
			this.Text = "Légendes";

		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			DeleteLegend();
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			SaveLegend();
		}

		private void btnChooseColor_Click(object sender, System.EventArgs e)
		{
			SelectLegendColor();
		}
		#region Public 
		/// <summary>
		/// Index 0 is the EmptyLegend placeholder that LoadUserLegends inserts, so selecting it
		/// means a new legend is being entered.
		/// </summary>
		private bool IsNew
		{
			get {return cmbLstLegend.SelectedIndex == 0;}
		}

		/// <summary>
		/// Throws ArgumentOutOfRangeException when nothing is selected (index −1).
		/// </summary>
		public ILegend Selected 
		{
			get {return (ILegend)this.cmbLstLegend.Items[cmbLstLegend.SelectedIndex]; }
		}
		#endregion

		#region User Controls
		/// <summary>
		/// Both condition combos get the same list, so Utility.SelectILegend can match a stored
		/// legend in either one.
		/// </summary>
		private void LoadCombo()
		{
			Utility.PushILegendToCombo(cmbIfLegendType, m_application);
			Utility.PushILegendToCombo(cmbElseLegendType, m_application);
		}

		
		/// <summary>
		/// A MultipleLegend is read as at least two parts: [0] fills the first condition, [1] the
		/// optional second. Colour, index and name come from part 0, which overwrites the name set
		/// from the outer legend. A plain legend fills only the first condition.
		/// </summary>
		private void SetActiveLegend(ILegend legend)
		{
			this.txtLegendName.Text = legend.UserName;

			if (legend is MultipleLegend)
			{
				ILegend	ifLegend = (ILegend)((MultipleLegend)legend).Legends[0];
				ILegend elseLegend = (ILegend)((MultipleLegend)legend).Legends[1];

				m_color = ifLegend.GetColor();
				this.txtIndex.Text = ifLegend.Index.ToString();
				this.txtLegendName.Text = ifLegend.UserName;

				this.txtIfValue.Text = ifLegend.Value;
				Utility.SelectILegend(cmbIfLegendType, ifLegend);

				this.txtElseValue.Text = elseLegend.Value;
				Utility.SelectILegend(cmbElseLegendType, elseLegend);
			}
			else 
			{
				this.txtIndex.Text = legend.Index.ToString();
				this.m_color = legend.GetColor();
				this.txtLegendName.Text = legend.UserName;
				this.txtIfValue.Text = legend.Value;
				Utility.SelectILegend(cmbIfLegendType, legend);
			}

			SetControlColor();
		}

		/// <summary>
		/// Setting SelectedIndex to −1 leaves the type combos with no selection, which SaveLegend
		/// rejects until the user picks a type.
		/// </summary>
		private void ClearControls()
		{
			m_color = Color.Red;
			cmbElseLegendType.SelectedIndex = -1;
			cmbIfLegendType.SelectedIndex = -1;
			txtElseValue.Text = string.Empty;
			txtIfValue.Text = string.Empty;
			txtLegendName.Text = string.Empty;
			txtIndex.Text = string.Empty;
			SetControlColor();
		}

		private void cmbLstLegend_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Clearing first keeps values from the previously shown legend from leaking into a new
			// or different one.
			ClearControls();
			if (cmbLstLegend.SelectedIndex == 0) 
			{
				this.btnSave.Enabled = true;
				this.btnDelete.Enabled = false;
				return ;
			}
			else if (cmbLstLegend.SelectedIndex == -1 ) 
			{
				this.btnSave.Enabled = false;
				this.btnDelete.Enabled = false;
				return;
			}
			else 
			{
				this.btnSave.Enabled = true;
				this.btnDelete.Enabled = true;
			}
			
			SetActiveLegend(Selected);
		}

		/// <summary>
		/// The placeholder inserted at 0 shifts every datasource item by one, so item i sits at
		/// index i + 1. Passing −2 selects the last item, which is the legend SaveLegend has just
		/// appended. Setting SelectedIndex raises cmbLstLegend_SelectedIndexChanged, which refills
		/// the form.
		/// </summary>
		private void LoadUserLegends(int selectedIndex)
		{
			this.cmbLstLegend.Items.Clear();
			cmbLstLegend.DisplayMember = "UserName";
			for (int i = 0; i < m_datasource.Count; i++) 
			{
				cmbLstLegend.Items.Add(m_datasource[i]);
			}
			cmbLstLegend.Items.Insert(0, EmptyLegend.Empty);
			
			if (selectedIndex == -2)
				cmbLstLegend.SelectedIndex = cmbLstLegend.Items.Count - 1;
			else
				cmbLstLegend.SelectedIndex = selectedIndex;
		}

		private void SaveLegend()
		{
			// The name, first type and first value are required for both kinds of legend.
			if (txtLegendName.Text.Trim().Length == 0) 
			{
				ShowWarningMessage("Le nom de la légende est obligatoire.");
				return ;
			}
			if (cmbIfLegendType.SelectedIndex < 0) 
			{
				ShowWarningMessage("Le type de la légende est obligatoire.");
				return ;
			}
			if (this.txtIfValue.Text.Trim().Length == 0) 
			{
				ShowWarningMessage("La valeur de la condition est obligatoire");
				return ;
			}

			// With no second value, a single-condition legend is built. If txtIndex is not an
			// integer, e.g. "" or "abc", the index falls back to 10; "5" gives 5. The old entry is
			// removed only after the new legend is built, so a failure in GetLegend or the
			// DefaultLegend cast leaves the collection unchanged.
			if (this.txtElseValue.Text.Trim().Length == 0) 
			{
				ILegend ifLegend = null;
				try 
				{
					ifLegend = Utility.GetLegend(this.cmbIfLegendType, this.txtIfValue.Text);
					ifLegend.UserName = this.txtLegendName.Text;

					int indexValue = 0;
					try 
					{
						indexValue = Convert.ToInt32(txtIndex.Text);
					}
					catch 
					{
						indexValue = 10;
					}
					finally 
					{
						ifLegend.Index = indexValue;			
					}
					((DefaultLegend)ifLegend).SetColor(m_color);
					if (!IsNew)
						m_datasource.Remove(Selected);
					m_datasource.Add(ifLegend);
					LoadUserLegends(-2);
				}
				catch 
				{
					ShowWarningMessage("Impossible de créer la légende : la condition est erronée.");
				}
				return ;
			}
			// dernier contrôle
			if (cmbElseLegendType.SelectedIndex < 0) 
			{
				ShowWarningMessage("Le type de la légende est obligatoire.");
				return ;
			}
			if (this.txtElseValue.Text.Trim().Length == 0) 
			{
				ShowWarningMessage("La valeur de la condition est obligatoire.");
				return ;
			}

			// The container and both parts all get the same name, colour and index.
			MultipleLegend mLegend = new MultipleLegend();
			mLegend.UserName = this.txtLegendName.Text;
			mLegend.SetColor(m_color);
			// Same fallback as above: a non-integer index becomes 10.
			int legendIndex = 0;
			try 
			{
				legendIndex = Convert.ToInt32(txtIndex.Text);
			}
			catch 
			{
				legendIndex = 10;
			}
			finally 
			{
				mLegend.Index = legendIndex;			
			}

			ILegend ifLegend2 = null;
			try 
			{
				ifLegend2 = Utility.GetLegend(this.cmbIfLegendType, this.txtIfValue.Text);
				ifLegend2.UserName = this.txtLegendName.Text;
				ifLegend2.Index = legendIndex;
				((DefaultLegend)ifLegend2).SetColor(m_color);
				mLegend.Add(ifLegend2);
			}
			catch 
			{
				ShowWarningMessage("Impossible de créer la légende : la condition est erronée.");
				return ;
			}
			ILegend elseLegend = null;
			try 
			{
				elseLegend = Utility.GetLegend(this.cmbElseLegendType, this.txtElseValue.Text);
				elseLegend.UserName = this.txtLegendName.Text;
				elseLegend.Index = legendIndex;
				((DefaultLegend)elseLegend).SetColor(m_color);
				// Removal happens only after both parts are built, so an exception in either
				// GetLegend call leaves the old legend in place.
				if (!IsNew) 
					m_datasource.Remove(Selected);

				mLegend.Add(elseLegend);
				m_datasource.Add(mLegend);

				LoadUserLegends(-2);
			}
			catch 
			{
				ShowWarningMessage("Impossible de créer la légende : la condition est erronée.");
				return ;
			}
		}

		private void ShowWarningMessage(string message)
		{
			MessageBox.Show(message, "MibeTo", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
		}

		/// <summary>
		/// Delete is enabled only for indexes above 0, so Selected is a real legend here and never
		/// the placeholder.
		/// </summary>
		private void DeleteLegend()
		{
			DialogResult result = MessageBox.Show("Etes vous sur de vouloir supprimer la légende selectionnée ?", "MibeTo",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
			if (result == DialogResult.Yes) 
			{
				m_datasource.Remove(Selected);
				// Reselecting the placeholder lets the selection handler reset the buttons.
				LoadUserLegends(0);
				ClearControls();
			}
		}

		private void SetControlColor()
		{
			userColor.BackColor = m_color;
		}

		/// <summary>
		/// The colour changes only on OK. The dialog is disposed in both cases.
		/// </summary>
		private void SelectLegendColor()
		{
			ColorDialog dialog = new ColorDialog();
			dialog.Color = this.m_color;

			if (dialog.ShowDialog() == DialogResult.OK) 
			{
				m_color = dialog.Color;
				SetControlColor();
			}
			dialog.Dispose();
		}
		#endregion

		private void vScrollBar1_ValueChanged(object sender, System.EventArgs e)
		{
			// A negative Top shifts panLegend up inside panel1 by the scroll value, which clips
			// its upper rows.
			this.panLegend.Top = -this.vScrollBar1.Value;		
		}

		private void sipDummy_EnabledChanged(object sender, System.EventArgs e)
		{
			EnsureControlLocation();
		}

		private void OnScreenSizeChanged(object sender, EventArgs e) 
		{
			EnsureControlLocation();
		}
	}
}
