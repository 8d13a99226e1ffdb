/*
 * A modal form that edits a tasting Note in place. The constructor copies the note into the
 * controls through BindDataToUI; Save copies every field back into the same Note object and
 * returns OK, while Cancel returns without touching it. Combo lists are filled and read through
 * NotePageEnumHelper, and the three star controls are built from the note's values inside
 * InitializeComponent. The fields sit on a tall panel that a separate VScrollBar moves inside a
 * clipping panel, and layout is recomputed on screen-size, resize and input panel changes.
 * ClearEvents detaches the handlers the constructor attached.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MibeTo.Mobile.Framework;
using MibeTo.Mobile.Application.Component;

using Microsoft.WindowsCE.Forms;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Fiche de dégustation : saisie d'une note (visuel, olfactif, gustatif, divers)
	/// </summary>
	public class NotePage : Form
	{
		#region Variables Locales

		/// <summary>
		/// La note éditée
		/// </summary>
		private Note m_note = null;

		/// <summary>
		/// L'application
		/// </summary>
		private IApplication m_app = null;

		/// <summary>
		/// Listes des énumérations (libellés)
		/// </summary>
		private NotePageEnumHelper m_enums = new NotePageEnumHelper();

		/// <summary>
		/// Support for the form title
		/// </summary>
		private OCLabelTitle theTitle = null;

		#endregion

		#region Variables UI

		#region Automatic generated

		private MainMenu mainMenu1;
		/// <summary>
		/// Clipping viewport; ctlsPane inside it is scrolled by moving its Top.
		/// </summary>
		private Panel containerPanel;
		private Panel ctlsPane;
		/// <summary>
		/// Drives ctlsPane.Top through vScrollBar1_ValueChanged.
		/// </summary>
		private VScrollBar vScrollBar1;
		private InputPanel sip;

		private Label lblDate;
		private Label lblName;
		private Label lblTastingWith;
		private Label lblVisual;
		private Label lblVisualNote;
		private Label lblVisualColor;
		private Label lblVisualIntensity;
		private Label lblVisualComment;
		private Label lblOlfactive;
		private Label lblOlfactiveNote;
		private Label lblOlfactiveIntensity;
		private Label lblOlfDominant;
		private Label lblOlfactiveComment;
		private Label lblGustatory;
		private Label lblGustatoryNote;
		private Label lblAromatic;
		private Label lblDominant;
		private Label lblHarmonize;
		private Label lblMatter;
		private Label lblSkeleton;
		private Label lblComplexity;
		private Label lblFinalAromatic;
		private Label lblPai;
		private Label lblPaiUnit;
		private Label lblGustatoryComment;
		private Label lblGustatoryComment2;
		private Label lblMisc;
		private Label lblCarafage;
		private Label lblComponents;
		private Label lblFollowingDay;
		private Label lblComment;

		private TextBox txtDate;
		private TextBox txtName;
		private TextBox txtTastingWith;
		/// <summary>
		/// Built from the note's value in InitializeComponent and read back through its Note
		/// property on save.
		/// </summary>
		private StarControl cmbVisualNote;
		private ComboBox cmbVisualColor;
		private ComboBox cmbVisualIntensity;
		private TextBox txtVisualComment;
		private StarControl cmbOlfactiveNote;
		private ComboBox cmbOlfactiveIntensity;
		private ComboBox cmbOlfDominant;
		private TextBox txtOlfactiveComment;
		private StarControl cmbGustatoryNote;
		private ComboBox cmbAromatic;
		private ComboBox cmbDominant;
		private ComboBox cmbHarmonize;
		private ComboBox cmbMatter;
		private ComboBox cmbSkeleton;
		private ComboBox cmbComplexity;
		private ComboBox cmbFinalAromatic;
		private TextBox txtPai;
		private TextBox txtGustatoryComment;
		private TextBox txtGustatoryComment2;
		private ComboBox cmbCarafage;
		private TextBox txtComponents;
		private TextBox txtFollowingDay;
		private TextBox txtComment;

		private Button btnCancel;
		private Button btnSave;

		#endregion

		#endregion

		#region Constructeurs

		/// <summary>
		/// Initializes a new instance of the <see cref="NotePage"/> class.
		/// </summary>
		internal NotePage(Note note, IApplication theApp)
		{
			// Checked before InitializeComponent, which dereferences m_note to build the star
			// controls.
			if (note == null)
			{
				throw new ArgumentNullException("note");
			}

			// Must be set before InitializeComponent for the same reason.
			this.m_note = note;
			this.m_app = theApp;

			InitializeComponent();

			this.m_app.DeviceManager.ScreenSizeChanged += new EventHandler(OnScreenSizeChanged);
			this.sip.EnabledChanged += new EventHandler(OnSIPChanged);

			this.btnCancel.Click += new EventHandler(btnCancel_Click);
			this.btnSave.Click += new EventHandler(btnSave_Click);

			this.theTitle = new OCLabelTitle();
			this.theTitle.Text = "Fiche de dégustation";
			this.theTitle.Font = Utility.GetThemeFont();
			this.theTitle.ForeColor = Utility.GetForeColor();
			this.theTitle.Location = new System.Drawing.Point(0, 0);
			this.theTitle.Size = new System.Drawing.Size(this.ClientSize.Width, 24);
			this.Controls.Add(this.theTitle);

			// With LargeChange 30, the highest reachable Value is Maximum - 29, which matches the
			// +30 added to Maximum in EnsureControlLocation.
			this.vScrollBar1.LargeChange = 30;
			this.vScrollBar1.SmallChange = 3;

			this.SetControlFont();

			// Shrinks the scrolled panel to end 8 pixels under the buttons: 867 + 20 + 8 = 895.
			this.ctlsPane.Height = this.btnCancel.Bottom + 8;

			// Values are bound after fonts are set and before layout sizes the fields.
			this.BindDataToUI();

			this.EnsureControlLocation();
			this.Resize += new EventHandler(OnScreenSizeChanged);
		}

		#endregion

		#region Traitements

		/// <summary>
		/// Détache les évènements (appelé par la fenêtre du vin à la fermeture)
		/// </summary>
		public void ClearEvents()
		{
			this.m_app.DeviceManager.ScreenSizeChanged -= new EventHandler(OnScreenSizeChanged);
			this.sip.EnabledChanged -= new EventHandler(OnSIPChanged);

			this.btnCancel.Click -= new EventHandler(btnCancel_Click);
			this.btnSave.Click -= new EventHandler(btnSave_Click);
		}

		private void EnsureControlLocation()
		{
			this.theTitle.Width = this.ClientSize.Width;

			// The scroll bar's width is always reserved, even when it is hidden.
			this.containerPanel.Width = this.ClientSize.Width - this.vScrollBar1.Width;
			this.ctlsPane.Width = this.containerPanel.Width;

			this.vScrollBar1.Location = new Point(this.ClientSize.Width - this.vScrollBar1.Width, this.vScrollBar1.Top);

			// The input panel uses a fixed Constant.SIP_HEIGHT rather than its measured bounds.
			int htt = this.ClientSize.Height - this.containerPanel.Top;
			if (this.sip.Enabled == true)
			{
				htt -= Constant.SIP_HEIGHT;
			}

			this.containerPanel.Height = htt;
			this.vScrollBar1.Height = htt;

			if (this.ctlsPane.Height > this.containerPanel.Height)
			{
				this.vScrollBar1.Visible = true;
				// Example: ctlsPane 895 high in a 244 viewport gives Maximum 681; the highest
				// Value is 652, so the pane bottom rests at 895 - 652 = 243.
				this.vScrollBar1.Maximum = this.ctlsPane.Height - this.containerPanel.Height + 30;
			}
			else
			{
				this.vScrollBar1.Visible = false;
			}

			// With client width 240 and scroll bar 13, ctlsPane is 227 wide and fields get 227 -
			// 76 - 4 = 147.
			int innerWidth = this.ctlsPane.Width - this.txtName.Left - 4;

			for (int i = 0; i < this.ctlsPane.Controls.Count; i++)
			{
				Control ctl = this.ctlsPane.Controls[i];
				// Only fields in the input column are stretched; txtDate, txtPai and the star
				// controls keep their fixed widths.
				if ((ctl is ComboBox || ctl is TextBox) && ctl.Left == this.txtName.Left
					&& ctl != this.txtDate && ctl != this.txtPai && !(ctl is StarControl))
				{
					Utility.SetControlWidth(ctl, innerWidth);
				}
			}

			// Save stays right-aligned while Cancel keeps its left position.
			this.btnSave.Left = this.ctlsPane.Width - (this.btnSave.Width + 4);
		}

		/// <summary>
		/// Set the control font
		/// </summary>
		private void SetControlFont()
		{
			for (int i = 0; i < this.ctlsPane.Controls.Count; i++)
			{
				// Every child gets the regular theme font first; the four section titles are then
				// overridden below.
				this.ctlsPane.Controls[i].Font = Utility.GetThemeFontRegular();
			}

			Label[] titles = new Label[] { this.lblVisual, this.lblOlfactive, this.lblGustatory, this.lblMisc };
			for (int i = 0; i < titles.Length; i++)
			{
				titles[i].Font = Utility.GetThemeFont();
				titles[i].ForeColor = Utility.GetForeColor();
				Utility.AddTitleTheme(this.ctlsPane, titles[i]);
			}
		}

		#endregion

		#region Visual Studio generated code

		/// <summary>
		/// Finalisation 
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The input panel is disposed explicitly before the base form.
			this.sip.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Initialize component
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.containerPanel = new System.Windows.Forms.Panel();
			this.ctlsPane = new System.Windows.Forms.Panel();
			this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
			this.sip = new Microsoft.WindowsCE.Forms.InputPanel();
			this.lblDate = new System.Windows.Forms.Label();
			this.txtDate = new System.Windows.Forms.TextBox();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblTastingWith = new System.Windows.Forms.Label();
			this.txtTastingWith = new System.Windows.Forms.TextBox();
			this.lblVisual = new System.Windows.Forms.Label();
			this.lblVisualNote = new System.Windows.Forms.Label();
			this.cmbVisualNote = new MibeTo.Mobile.Application.StarControl(this.m_note.VisualNote);
			this.lblVisualColor = new System.Windows.Forms.Label();
			this.cmbVisualColor = new System.Windows.Forms.ComboBox();
			this.lblVisualIntensity = new System.Windows.Forms.Label();
			this.cmbVisualIntensity = new System.Windows.Forms.ComboBox();
			this.lblVisualComment = new System.Windows.Forms.Label();
			this.txtVisualComment = new System.Windows.Forms.TextBox();
			this.lblOlfactive = new System.Windows.Forms.Label();
			this.lblOlfactiveNote = new System.Windows.Forms.Label();
			this.cmbOlfactiveNote = new MibeTo.Mobile.Application.StarControl(this.m_note.OlfactiveNote);
			this.lblOlfactiveIntensity = new System.Windows.Forms.Label();
			this.cmbOlfactiveIntensity = new System.Windows.Forms.ComboBox();
			this.lblOlfDominant = new System.Windows.Forms.Label();
			this.cmbOlfDominant = new System.Windows.Forms.ComboBox();
			this.lblOlfactiveComment = new System.Windows.Forms.Label();
			this.txtOlfactiveComment = new System.Windows.Forms.TextBox();
			this.lblGustatory = new System.Windows.Forms.Label();
			this.lblGustatoryNote = new System.Windows.Forms.Label();
			this.cmbGustatoryNote = new MibeTo.Mobile.Application.StarControl(this.m_note.GustatoryNote);
			this.lblAromatic = new System.Windows.Forms.Label();
			this.cmbAromatic = new System.Windows.Forms.ComboBox();
			this.lblDominant = new System.Windows.Forms.Label();
			this.cmbDominant = new System.Windows.Forms.ComboBox();
			this.lblHarmonize = new System.Windows.Forms.Label();
			this.cmbHarmonize = new System.Windows.Forms.ComboBox();
			this.lblMatter = new System.Windows.Forms.Label();
			this.cmbMatter = new System.Windows.Forms.ComboBox();
			this.lblSkeleton = new System.Windows.Forms.Label();
			this.cmbSkeleton = new System.Windows.Forms.ComboBox();
			this.lblComplexity = new System.Windows.Forms.Label();
			this.cmbComplexity = new System.Windows.Forms.ComboBox();
			this.lblFinalAromatic = new System.Windows.Forms.Label();
			this.cmbFinalAromatic = new System.Windows.Forms.ComboBox();
			this.lblPai = new System.Windows.Forms.Label();
			this.txtPai = new System.Windows.Forms.TextBox();
			this.lblPaiUnit = new System.Windows.Forms.Label();
			this.lblGustatoryComment = new System.Windows.Forms.Label();
			this.txtGustatoryComment = new System.Windows.Forms.TextBox();
			this.lblGustatoryComment2 = new System.Windows.Forms.Label();
			this.txtGustatoryComment2 = new System.Windows.Forms.TextBox();
			this.lblMisc = new System.Windows.Forms.Label();
			this.lblCarafage = new System.Windows.Forms.Label();
			this.cmbCarafage = new System.Windows.Forms.ComboBox();
			this.lblComponents = new System.Windows.Forms.Label();
			this.txtComponents = new System.Windows.Forms.TextBox();
			this.lblFollowingDay = new System.Windows.Forms.Label();
			this.txtFollowingDay = new System.Windows.Forms.TextBox();
			this.lblComment = new System.Windows.Forms.Label();
			this.txtComment = new System.Windows.Forms.TextBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			// 
			// containerPanel
			// 
			this.containerPanel.Controls.Add(this.ctlsPane);
			this.containerPanel.Location = new System.Drawing.Point(0, 24);
			this.containerPanel.Size = new System.Drawing.Size(224, 244);
			// 
			// ctlsPane
			// 
			this.ctlsPane.Controls.Add(this.lblDate);
			this.ctlsPane.Controls.Add(this.txtDate);
			this.ctlsPane.Controls.Add(this.lblName);
			this.ctlsPane.Controls.Add(this.txtName);
			this.ctlsPane.Controls.Add(this.lblTastingWith);
			this.ctlsPane.Controls.Add(this.txtTastingWith);
			this.ctlsPane.Controls.Add(this.lblVisual);
			this.ctlsPane.Controls.Add(this.lblVisualNote);
			this.ctlsPane.Controls.Add(this.cmbVisualNote);
			this.ctlsPane.Controls.Add(this.lblVisualColor);
			this.ctlsPane.Controls.Add(this.cmbVisualColor);
			this.ctlsPane.Controls.Add(this.lblVisualIntensity);
			this.ctlsPane.Controls.Add(this.cmbVisualIntensity);
			this.ctlsPane.Controls.Add(this.lblVisualComment);
			this.ctlsPane.Controls.Add(this.txtVisualComment);
			this.ctlsPane.Controls.Add(this.lblOlfactive);
			this.ctlsPane.Controls.Add(this.lblOlfactiveNote);
			this.ctlsPane.Controls.Add(this.cmbOlfactiveNote);
			this.ctlsPane.Controls.Add(this.lblOlfactiveIntensity);
			this.ctlsPane.Controls.Add(this.cmbOlfactiveIntensity);
			this.ctlsPane.Controls.Add(this.lblOlfDominant);
			this.ctlsPane.Controls.Add(this.cmbOlfDominant);
			this.ctlsPane.Controls.Add(this.lblOlfactiveComment);
			this.ctlsPane.Controls.Add(this.txtOlfactiveComment);
			this.ctlsPane.Controls.Add(this.lblGustatory);
			this.ctlsPane.Controls.Add(this.lblGustatoryNote);
			this.ctlsPane.Controls.Add(this.cmbGustatoryNote);
			this.ctlsPane.Controls.Add(this.lblAromatic);
			this.ctlsPane.Controls.Add(this.cmbAromatic);
			this.ctlsPane.Controls.Add(this.lblDominant);
			this.ctlsPane.Controls.Add(this.cmbDominant);
			this.ctlsPane.Controls.Add(this.lblHarmonize);
			this.ctlsPane.Controls.Add(this.cmbHarmonize);
			this.ctlsPane.Controls.Add(this.lblMatter);
			this.ctlsPane.Controls.Add(this.cmbMatter);
			this.ctlsPane.Controls.Add(this.lblSkeleton);
			this.ctlsPane.Controls.Add(this.cmbSkeleton);
			this.ctlsPane.Controls.Add(this.lblComplexity);
			this.ctlsPane.Controls.Add(this.cmbComplexity);
			this.ctlsPane.Controls.Add(this.lblFinalAromatic);
			this.ctlsPane.Controls.Add(this.cmbFinalAromatic);
			this.ctlsPane.Controls.Add(this.lblPai);
			this.ctlsPane.Controls.Add(this.txtPai);
			this.ctlsPane.Controls.Add(this.lblPaiUnit);
			this.ctlsPane.Controls.Add(this.lblGustatoryComment);
			this.ctlsPane.Controls.Add(this.txtGustatoryComment);
			this.ctlsPane.Controls.Add(this.lblGustatoryComment2);
			this.ctlsPane.Controls.Add(this.txtGustatoryComment2);
			this.ctlsPane.Controls.Add(this.lblMisc);
			this.ctlsPane.Controls.Add(this.lblCarafage);
			this.ctlsPane.Controls.Add(this.cmbCarafage);
			this.ctlsPane.Controls.Add(this.lblComponents);
			this.ctlsPane.Controls.Add(this.txtComponents);
			this.ctlsPane.Controls.Add(this.lblFollowingDay);
			this.ctlsPane.Controls.Add(this.txtFollowingDay);
			this.ctlsPane.Controls.Add(this.lblComment);
			this.ctlsPane.Controls.Add(this.txtComment);
			this.ctlsPane.Controls.Add(this.btnCancel);
			this.ctlsPane.Controls.Add(this.btnSave);
			this.ctlsPane.Size = new System.Drawing.Size(224, 890);
			// 
			// lblDate
			// 
			this.lblDate.Location = new System.Drawing.Point(0, 7);
			this.lblDate.Size = new System.Drawing.Size(72, 20);
			this.lblDate.Text = "Date";
			// 
			// txtDate
			// 
			this.txtDate.Location = new System.Drawing.Point(76, 4);
			this.txtDate.MaxLength = 10;
			this.txtDate.Size = new System.Drawing.Size(72, 20);
			this.txtDate.Text = "";
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(0, 32);
			this.lblName.Size = new System.Drawing.Size(72, 20);
			this.lblName.Text = "Nom";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(76, 29);
			this.txtName.MaxLength = 30;
			this.txtName.Size = new System.Drawing.Size(144, 20);
			this.txtName.Text = "";
			// 
			// lblTastingWith
			// 
			this.lblTastingWith.Location = new System.Drawing.Point(0, 57);
			this.lblTastingWith.Size = new System.Drawing.Size(72, 20);
			this.lblTastingWith.Text = "Dégusté avec";
			// 
			// txtTastingWith
			// 
			this.txtTastingWith.Location = new System.Drawing.Point(76, 54);
			this.txtTastingWith.MaxLength = 200;
			this.txtTastingWith.Size = new System.Drawing.Size(144, 20);
			this.txtTastingWith.Text = "";
			// 
			// lblVisual
			// 
			this.lblVisual.Location = new System.Drawing.Point(0, 82);
			this.lblVisual.Size = new System.Drawing.Size(224, 16);
			this.lblVisual.Text = "Visuel";
			// 
			// lblVisualNote
			// 
			this.lblVisualNote.Location = new System.Drawing.Point(0, 106);
			this.lblVisualNote.Size = new System.Drawing.Size(72, 20);
			this.lblVisualNote.Text = "Note";
			// 
			// cmbVisualNote
			// 
			this.cmbVisualNote.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbVisualNote.Location = new System.Drawing.Point(76, 103);
			this.cmbVisualNote.Size = new System.Drawing.Size(80, 21);
			// 
			// lblVisualColor
			// 
			this.lblVisualColor.Location = new System.Drawing.Point(0, 131);
			this.lblVisualColor.Size = new System.Drawing.Size(72, 20);
			this.lblVisualColor.Text = "Couleur";
			// 
			// cmbVisualColor
			// 
			this.cmbVisualColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbVisualColor.Location = new System.Drawing.Point(76, 128);
			this.cmbVisualColor.Size = new System.Drawing.Size(144, 21);
			// 
			// lblVisualIntensity
			// 
			this.lblVisualIntensity.Location = new System.Drawing.Point(0, 156);
			this.lblVisualIntensity.Size = new System.Drawing.Size(72, 20);
			this.lblVisualIntensity.Text = "Intensité";
			// 
			// cmbVisualIntensity
			// 
			this.cmbVisualIntensity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbVisualIntensity.Location = new System.Drawing.Point(76, 153);
			this.cmbVisualIntensity.Size = new System.Drawing.Size(144, 21);
			// 
			// lblVisualComment
			// 
			this.lblVisualComment.Location = new System.Drawing.Point(0, 181);
			this.lblVisualComment.Size = new System.Drawing.Size(72, 20);
			this.lblVisualComment.Text = "Commentaire";
			// 
			// txtVisualComment
			// 
			this.txtVisualComment.Location = new System.Drawing.Point(76, 178);
			this.txtVisualComment.MaxLength = 200;
			this.txtVisualComment.Multiline = true;
			this.txtVisualComment.Size = new System.Drawing.Size(144, 36);
			this.txtVisualComment.Text = "";
			// 
			// lblOlfactive
			// 
			this.lblOlfactive.Location = new System.Drawing.Point(0, 222);
			this.lblOlfactive.Size = new System.Drawing.Size(224, 16);
			this.lblOlfactive.Text = "Olfactif";
			// 
			// lblOlfactiveNote
			// 
			this.lblOlfactiveNote.Location = new System.Drawing.Point(0, 246);
			this.lblOlfactiveNote.Size = new System.Drawing.Size(72, 20);
			this.lblOlfactiveNote.Text = "Note";
			// 
			// cmbOlfactiveNote
			// 
			this.cmbOlfactiveNote.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbOlfactiveNote.Location = new System.Drawing.Point(76, 243);
			this.cmbOlfactiveNote.Size = new System.Drawing.Size(80, 21);
			// 
			// lblOlfactiveIntensity
			// 
			this.lblOlfactiveIntensity.Location = new System.Drawing.Point(0, 271);
			this.lblOlfactiveIntensity.Size = new System.Drawing.Size(72, 20);
			this.lblOlfactiveIntensity.Text = "Intensité";
			// 
			// cmbOlfactiveIntensity
			// 
			this.cmbOlfactiveIntensity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbOlfactiveIntensity.Location = new System.Drawing.Point(76, 268);
			this.cmbOlfactiveIntensity.Size = new System.Drawing.Size(144, 21);
			// 
			// lblOlfDominant
			// 
			this.lblOlfDominant.Location = new System.Drawing.Point(0, 296);
			this.lblOlfDominant.Size = new System.Drawing.Size(72, 20);
			this.lblOlfDominant.Text = "Dominante";
			// 
			// cmbOlfDominant
			// 
			this.cmbOlfDominant.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbOlfDominant.Location = new System.Drawing.Point(76, 293);
			this.cmbOlfDominant.Size = new System.Drawing.Size(144, 21);
			// 
			// lblOlfactiveComment
			// 
			this.lblOlfactiveComment.Location = new System.Drawing.Point(0, 321);
			this.lblOlfactiveComment.Size = new System.Drawing.Size(72, 20);
			this.lblOlfactiveComment.Text = "Commentaire";
			// 
			// txtOlfactiveComment
			// 
			this.txtOlfactiveComment.Location = new System.Drawing.Point(76, 318);
			this.txtOlfactiveComment.MaxLength = 200;
			this.txtOlfactiveComment.Multiline = true;
			this.txtOlfactiveComment.Size = new System.Drawing.Size(144, 36);
			this.txtOlfactiveComment.Text = "";
			// 
			// lblGustatory
			// 
			this.lblGustatory.Location = new System.Drawing.Point(0, 362);
			this.lblGustatory.Size = new System.Drawing.Size(224, 16);
			this.lblGustatory.Text = "Gustatif";
			// 
			// lblGustatoryNote
			// 
			this.lblGustatoryNote.Location = new System.Drawing.Point(0, 386);
			this.lblGustatoryNote.Size = new System.Drawing.Size(72, 20);
			this.lblGustatoryNote.Text = "Note";
			// 
			// cmbGustatoryNote
			// 
			this.cmbGustatoryNote.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbGustatoryNote.Location = new System.Drawing.Point(76, 383);
			this.cmbGustatoryNote.Size = new System.Drawing.Size(80, 21);
			// 
			// lblAromatic
			// 
			this.lblAromatic.Location = new System.Drawing.Point(0, 411);
			this.lblAromatic.Size = new System.Drawing.Size(72, 20);
			this.lblAromatic.Text = "Arômes";
			// 
			// cmbAromatic
			// 
			this.cmbAromatic.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAromatic.Location = new System.Drawing.Point(76, 408);
			this.cmbAromatic.Size = new System.Drawing.Size(144, 21);
			// 
			// lblDominant
			// 
			this.lblDominant.Location = new System.Drawing.Point(0, 436);
			this.lblDominant.Size = new System.Drawing.Size(72, 20);
			this.lblDominant.Text = "Dominante";
			// 
			// cmbDominant
			// 
			this.cmbDominant.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDominant.Location = new System.Drawing.Point(76, 433);
			this.cmbDominant.Size = new System.Drawing.Size(144, 21);
			// 
			// lblHarmonize
			// 
			this.lblHarmonize.Location = new System.Drawing.Point(0, 461);
			this.lblHarmonize.Size = new System.Drawing.Size(72, 20);
			this.lblHarmonize.Text = "Equilibre";
			// 
			// cmbHarmonize
			// 
			this.cmbHarmonize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbHarmonize.Location = new System.Drawing.Point(76, 458);
			this.cmbHarmonize.Size = new System.Drawing.Size(144, 21);
			// 
			// lblMatter
			// 
			this.lblMatter.Location = new System.Drawing.Point(0, 486);
			this.lblMatter.Size = new System.Drawing.Size(72, 20);
			this.lblMatter.Text = "Matière";
			// 
			// cmbMatter
			// 
			this.cmbMatter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbMatter.Location = new System.Drawing.Point(76, 483);
			this.cmbMatter.Size = new System.Drawing.Size(144, 21);
			// 
			// lblSkeleton
			// 
			this.lblSkeleton.Location = new System.Drawing.Point(0, 511);
			this.lblSkeleton.Size = new System.Drawing.Size(72, 20);
			this.lblSkeleton.Text = "Charpente";
			// 
			// cmbSkeleton
			// 
			this.cmbSkeleton.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSkeleton.Location = new System.Drawing.Point(76, 508);
			this.cmbSkeleton.Size = new System.Drawing.Size(144, 21);
			// 
			// lblComplexity
			// 
			this.lblComplexity.Location = new System.Drawing.Point(0, 536);
			this.lblComplexity.Size = new System.Drawing.Size(72, 20);
			this.lblComplexity.Text = "Complexité";
			// 
			// cmbComplexity
			// 
			this.cmbComplexity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbComplexity.Location = new System.Drawing.Point(76, 533);
			this.cmbComplexity.Size = new System.Drawing.Size(144, 21);
			// 
			// lblFinalAromatic
			// 
			this.lblFinalAromatic.Location = new System.Drawing.Point(0, 561);
			this.lblFinalAromatic.Size = new System.Drawing.Size(72, 20);
			this.lblFinalAromatic.Text = "Finale";
			// 
			// cmbFinalAromatic
			// 
			this.cmbFinalAromatic.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbFinalAromatic.Location = new System.Drawing.Point(76, 558);
			this.cmbFinalAromatic.Size = new System.Drawing.Size(144, 21);
			// 
			// lblPai
			// 
			this.lblPai.Location = new System.Drawing.Point(0, 586);
			this.lblPai.Size = new System.Drawing.Size(72, 20);
			this.lblPai.Text = "P.A.I.";
			// 
			// txtPai
			// 
			this.txtPai.Location = new System.Drawing.Point(76, 583);
			this.txtPai.MaxLength = 3;
			this.txtPai.Size = new System.Drawing.Size(40, 20);
			this.txtPai.Text = "";
			// 
			// lblPaiUnit
			// 
			this.lblPaiUnit.Location = new System.Drawing.Point(122, 586);
			this.lblPaiUnit.Size = new System.Drawing.Size(72, 20);
			this.lblPaiUnit.Text = "caudalies";
			// 
			// lblGustatoryComment
			// 
			this.lblGustatoryComment.Location = new System.Drawing.Point(0, 611);
			this.lblGustatoryComment.Size = new System.Drawing.Size(72, 20);
			this.lblGustatoryComment.Text = "Commentaire";
			// 
			// txtGustatoryComment
			// 
			this.txtGustatoryComment.Location = new System.Drawing.Point(76, 608);
			this.txtGustatoryComment.MaxLength = 200;
			this.txtGustatoryComment.Multiline = true;
			this.txtGustatoryComment.Size = new System.Drawing.Size(144, 36);
			this.txtGustatoryComment.Text = "";
			// 
			// lblGustatoryComment2
			// 
			this.lblGustatoryComment2.Location = new System.Drawing.Point(0, 652);
			this.lblGustatoryComment2.Size = new System.Drawing.Size(72, 20);
			this.lblGustatoryComment2.Text = "Suite";
			// 
			// txtGustatoryComment2
			// 
			this.txtGustatoryComment2.Location = new System.Drawing.Point(76, 649);
			this.txtGustatoryComment2.MaxLength = 200;
			this.txtGustatoryComment2.Multiline = true;
			this.txtGustatoryComment2.Size = new System.Drawing.Size(144, 36);
			this.txtGustatoryComment2.Text = "";
			// 
			// lblMisc
			// 
			this.lblMisc.Location = new System.Drawing.Point(0, 693);
			this.lblMisc.Size = new System.Drawing.Size(224, 16);
			this.lblMisc.Text = "Service et remarques";
			// 
			// lblCarafage
			// 
			this.lblCarafage.Location = new System.Drawing.Point(0, 717);
			this.lblCarafage.Size = new System.Drawing.Size(72, 20);
			this.lblCarafage.Text = "Carafage";
			// 
			// cmbCarafage
			// 
			this.cmbCarafage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbCarafage.Location = new System.Drawing.Point(76, 714);
			this.cmbCarafage.Size = new System.Drawing.Size(144, 21);
			// 
			// lblComponents
			// 
			this.lblComponents.Location = new System.Drawing.Point(0, 742);
			this.lblComponents.Size = new System.Drawing.Size(72, 20);
			this.lblComponents.Text = "Composants";
			// 
			// txtComponents
			// 
			this.txtComponents.Location = new System.Drawing.Point(76, 739);
			this.txtComponents.MaxLength = 200;
			this.txtComponents.Multiline = true;
			this.txtComponents.Size = new System.Drawing.Size(144, 36);
			this.txtComponents.Text = "";
			// 
			// lblFollowingDay
			// 
			this.lblFollowingDay.Location = new System.Drawing.Point(0, 783);
			this.lblFollowingDay.Size = new System.Drawing.Size(72, 20);
			this.lblFollowingDay.Text = "Le lendemain";
			// 
			// txtFollowingDay
			// 
			this.txtFollowingDay.Location = new System.Drawing.Point(76, 780);
			this.txtFollowingDay.MaxLength = 100;
			this.txtFollowingDay.Multiline = true;
			this.txtFollowingDay.Size = new System.Drawing.Size(144, 36);
			this.txtFollowingDay.Text = "";
			// 
			// lblComment
			// 
			this.lblComment.Location = new System.Drawing.Point(0, 824);
			this.lblComment.Size = new System.Drawing.Size(72, 20);
			this.lblComment.Text = "Commentaire";
			// 
			// txtComment
			// 
			this.txtComment.Location = new System.Drawing.Point(76, 821);
			this.txtComment.MaxLength = 200;
			this.txtComment.Multiline = true;
			this.txtComment.Size = new System.Drawing.Size(144, 36);
			this.txtComment.Text = "";
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(4, 867);
			this.btnCancel.Size = new System.Drawing.Size(72, 20);
			this.btnCancel.Text = "Annuler";
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(148, 867);
			this.btnSave.Size = new System.Drawing.Size(72, 20);
			this.btnSave.Text = "Enregistrer";
			// 
			// vScrollBar1
			// 
			this.vScrollBar1.Location = new System.Drawing.Point(224, 24);
			this.vScrollBar1.Maximum = 676;
			this.vScrollBar1.Size = new System.Drawing.Size(13, 244);
			this.vScrollBar1.ValueChanged += new System.EventHandler(this.vScrollBar1_ValueChanged);
			// 
			// NotePage
			// 
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.vScrollBar1);
			this.Controls.Add(this.containerPanel);
			this.Menu = this.mainMenu1;
			this.Text = "Dégustation";

		}

		#endregion

		#endregion

		#region Event Handlers

		/// <summary>
		/// OnSave
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// The note is updated before DialogResult closes the form.
			this.BindUIToData();

			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// OnCancel : la note n'est pas modifiée
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		#endregion

		#region Binding

		/// <summary>
		/// Bind data to UI
		/// </summary>
		private void BindDataToUI()
		{
			// Shown as a short date; BindUIToData parses it back.
			this.txtDate.Text = this.m_note.CreationTime.ToShortDateString();
			this.txtName.Text = this.m_note.Name;
			this.txtTastingWith.Text = this.m_note.TastingWith;

			this.m_enums.SetVisualColorItems(this.cmbVisualColor, this.m_note.VisualColor);
			this.m_enums.SetVisualIntensityItems(this.cmbVisualIntensity, this.m_note.VisualIntensity);
			this.txtVisualComment.Text = this.m_note.VisualComment;

			this.m_enums.SetOlfactiveIntensityItems(this.cmbOlfactiveIntensity, this.m_note.OlfactiveIntensity);
			this.m_enums.SetOlfactiveDominantItems(this.cmbOlfDominant, this.m_note.OlfDominant);
			this.txtOlfactiveComment.Text = this.m_note.OlfactiveComment;

			this.m_enums.SetAromaticItems(this.cmbAromatic, this.m_note.Aromatic);
			this.m_enums.SetDominantItems(this.cmbDominant, this.m_note.Dominant);
			this.m_enums.SetHarmonizeItems(this.cmbHarmonize, this.m_note.Harmonize);
			this.m_enums.SetMatterItems(this.cmbMatter, this.m_note.Matter);
			this.m_enums.SetSkeletonItems(this.cmbSkeleton, this.m_note.Skeleton);
			this.m_enums.SetComplexityItems(this.cmbComplexity, this.m_note.Complexity);
			// The finale uses the same aroma item set as cmbAromatic.
			this.m_enums.SetAromaticItems(this.cmbFinalAromatic, this.m_note.FinalAromatic);
			this.txtPai.Text = this.m_note.Pai.ToString();
			this.txtGustatoryComment.Text = this.m_note.GustatoryComment;
			this.txtGustatoryComment2.Text = this.m_note.GustatoryComment2;

			this.m_enums.SetCarafageItems(this.cmbCarafage, this.m_note.Carafage);
			this.txtComponents.Text = this.m_note.Components;
			this.txtFollowingDay.Text = this.m_note.FollowingDay;
			this.txtComment.Text = this.m_note.Comment;
		}

		/// <summary>
		/// Bind UI to data
		/// </summary>
		private void BindUIToData()
		{
			// Text that cannot be parsed keeps the existing creation time.
			this.m_note.CreationTime = Utility.TryParse(this.txtDate.Text, this.m_note.CreationTime);
			// Every save stamps the current time, even if nothing was changed.
			this.m_note.UpdatedTime = DateTime.Now;
			this.m_note.Name = this.txtName.Text;
			this.m_note.TastingWith = this.txtTastingWith.Text;

			this.m_note.VisualNote = this.cmbVisualNote.Note;
			this.m_note.VisualColor = this.m_enums.GetVisualColor(this.cmbVisualColor);
			this.m_note.VisualIntensity = this.m_enums.GetVisualIntensity(this.cmbVisualIntensity);
			this.m_note.VisualComment = this.txtVisualComment.Text;

			this.m_note.OlfactiveNote = this.cmbOlfactiveNote.Note;
			this.m_note.OlfactiveIntensity = this.m_enums.GetOlfactiveIntensity(this.cmbOlfactiveIntensity);
			this.m_note.OlfDominant = this.m_enums.GetOlfDominant(this.cmbOlfDominant);
			this.m_note.OlfactiveComment = this.txtOlfactiveComment.Text;

			this.m_note.GustatoryNote = this.cmbGustatoryNote.Note;
			this.m_note.Aromatic = this.m_enums.GetAromatic(this.cmbAromatic);
			this.m_note.Dominant = this.m_enums.GetDominant(this.cmbDominant);
			this.m_note.Harmonize = this.m_enums.GetHarmonize(this.cmbHarmonize);
			this.m_note.Matter = this.m_enums.GetMatter(this.cmbMatter);
			this.m_note.Skeleton = this.m_enums.GetSkeleton(this.cmbSkeleton);
			this.m_note.Complexity = this.m_enums.GetComplexity(this.cmbComplexity);
			this.m_note.FinalAromatic = this.m_enums.GetAromatic(this.cmbFinalAromatic);
			// Unparsable text such as "abc" stores 0.
			this.m_note.Pai = Utility.TryParse(this.txtPai.Text, (Byte)0);
			this.m_note.GustatoryComment = this.txtGustatoryComment.Text;
			this.m_note.GustatoryComment2 = this.txtGustatoryComment2.Text;

			this.m_note.Carafage = this.m_enums.GetCarafage(this.cmbCarafage);
			this.m_note.Components = this.txtComponents.Text;
			this.m_note.FollowingDay = this.txtFollowingDay.Text;
			this.m_note.Comment = this.txtComment.Text;
		}

		#endregion

		#region INPUT Manager

		private void OnScreenSizeChanged(object sender, EventArgs e)
		{
			this.EnsureControlLocation();
		}

		private void OnSIPChanged(object sender, EventArgs e)
		{
			this.EnsureControlLocation();
		}

		#endregion

		private void vScrollBar1_ValueChanged(object sender, EventArgs e)
		{
			// A Value of 100 moves the pane up so its Top is -100 within containerPanel.
			this.ctlsPane.Top = -this.vScrollBar1.Value;
		}
	}
}
