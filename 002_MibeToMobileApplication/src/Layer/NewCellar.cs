/*
 * Runs a wizard form that gathers the inputs for a new cellar: a .ocm path from a save dialog,
 * standalone or linked mode, and whether to start from the template. After the form closes with
 * OK, FileName, CreateAsLinked and UseTemplateFile hold those inputs. Create stays disabled until
 * a path is set. The content sits in panel1 inside panel2 and scrolls by moving panel1's Top with
 * a vertical scrollbar. Layout is recomputed on the device manager's ScreenSizeChanged, which the
 * constructor subscribes to and both Cancel and Create unsubscribe from.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MibeTo.Mobile.Application.Layer
{
	/// <summary>
	/// Assistant de création d'une nouvelle cave.
	/// </summary>
	public class NewCellar : System.Windows.Forms.Form
	{
		#region Champs privés
		private IApplication m_application = null;
		#endregion	

		#region Propriétés
		/// <summary>
		/// Donne une référence vers l'application
		/// </summary>
		public IApplication Application
		{
			get { return m_application; }
		}

		#region Vue

		/// <summary>
		/// Spécifie le nom de fichier associé.
		/// </summary>
		internal string FileName
		{
			get 
			{
				// Returns the label text, which is the "no file" placeholder until a path is
				// chosen; Create is disabled in that state.
				return lblFilePath.Text;
			}
			set
			{
				lblFilePath.Text = value;
				// Any assigned path enables Create; nothing here checks that the path is empty or
				// valid.
				btnCreate.Enabled = true;
			}
		}

		#endregion

		#region Config
		
		/// <summary>
		/// Indique si la <see cref="T:MibeTo.Mobile.Framework.Cellar" /> doit être créé en mode lié.
		/// </summary>
		internal bool CreateAsLinked
		{
			// Standalone mode is the default radio, so this is false unless the user picks linked
			// mode.
			get { return rdLinkedMode.Checked; }
		}

		#endregion

		#region Options
		
		/// <summary>
		/// Indique si le fichier doit être crée à partir du modèle fourni. Il s'agit d'un modèle existant qui
		/// contient déjà des caractéristiques des vins.
		/// </summary>
		internal bool UseTemplateFile
		{
			// Checked by default; it returns the box's state even while linked mode has disabled
			// it.
			get { return chkTemplate.Checked; }
		}

		#endregion

		#endregion
	
		#region Events
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Unsubscribing here, and in btnCreate_Click, balances RegisterEvents; a new delegate
			// removes the old one because delegates compare by target and method.
			UnRegisterEvents();
			this.DialogResult = DialogResult.Cancel;
		}

		private void btnChooseFile_Click(object sender, System.EventArgs e)
		{
			ChooseFilePath();
		}

		#region Choix fichier

		/// <summary>
		/// Affichage boite de dialogue pour le choix du fichier.
		/// </summary>
		private void ChooseFilePath()
		{
			SaveFileDialog ofs = new SaveFileDialog();

			ofs.Filter = "Fichiers MibeTo Mobile (*.ocm)|*.ocm";

			// On cancel, FileName and the Create button keep their previous state.
			if (ofs.ShowDialog() == DialogResult.OK)
			{
				FileName = ofs.FileName;
			}

			// The dialog is disposed after every use, whichever button closed it.
			ofs.Dispose();
			ofs = null;
		}

		#endregion

		#region RadioButton Checked

		private void rdLinkedMode_CheckedChanged(object sender, EventArgs e)
		{
			// Linked mode disables the template option; standalone mode enables it again.
			this.chkTemplate.Enabled = !rdLinkedMode.Checked;
		}

		#endregion

		#region Creation
		private void btnCreate_Click(object sender, System.EventArgs e)
		{
			UnRegisterEvents();
			this.DialogResult = DialogResult.OK;
		}
		#endregion

		#endregion

		#region Méthodes

		/// <summary>
		/// Enregistre quelques événements intéressants
		/// </summary>
		private void RegisterEvents()
		{
			m_application.DeviceManager.ScreenSizeChanged +=new EventHandler(OnScreenSizeChanged);
		}

		/// <summary>
		/// Désenregistre quelques événements intéressants
		/// </summary>
		private void UnRegisterEvents()
		{
			m_application.DeviceManager.ScreenSizeChanged -=new EventHandler(OnScreenSizeChanged);
		}
		#endregion
				
		#region Constructeur
		/// <summary>
		/// Constructeur
		/// </summary>		
		public NewCellar(IApplication application)
		{
			InitializeComponent();

			// Coloured title underlines are built for both section headings and added to the
			// scrolled panel, so they scroll with the content.
			this.titleLine = Utility.GetTitleTheme(this, lblTitle);
			this.typeLine = Utility.GetTitleTheme(this, lblTypeOfCellar);
			
			this.panel1.Controls.Add(this.titleLine);
			titleLine.BringToFront();
			this.panel1.Controls.Add(this.typeLine);
			typeLine.BringToFront();

			line = new Line();
			line.Size = new Size(Width, 1);
			// The separator sits 8 pixels above the buttons, at y = 240 with buttons at y = 248.
			line.Location = new Point(0, btnCancel.Location.Y - 8); 
			line.BackColor = Utility.LineColor;
			panel1.Controls.Add(line);
			line.BringToFront();

			lblHlpAlone.Text = "Utilisez la version Mobile en mode autonome.";
			lblHlpLinked.Text = "Synchronisez votre cave avec l'application PC.";

			// Must be assigned before RegisterEvents, which dereferences it.
			m_application = application;

			RegisterEvents();

			// Runs after the lines exist, because SetControlLayout sets their widths.
			SetControlLayout();
		}

		#endregion

		#region Dispose
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#endregion

		#region Désigner code

		#region controles scroll
		private System.Windows.Forms.VScrollBar vScrollBar1;
		private System.Windows.Forms.Panel panel1;
		private Panel panel2;
		#endregion

		#region Filepath
		private System.Windows.Forms.Label lblFilePath;
		private System.Windows.Forms.Button btnChooseFile;
		private System.Windows.Forms.Label lblFileTitle;
		#endregion

		#region Type de fichier
		private System.Windows.Forms.CheckBox chkTemplate;
		private System.Windows.Forms.Label lblHlpLinked;
		private System.Windows.Forms.Label lblHlpAlone;
		private System.Windows.Forms.RadioButton rdLinkedMode;
		private System.Windows.Forms.RadioButton rdAloneMode;
		private System.Windows.Forms.Label lblTypeOfCellar;
		#endregion

		#region Contrôle titre
		private System.Windows.Forms.Label lblTitle;
		#endregion

		#region InitializeComponent
		private void InitializeComponent()
		{
			this.vScrollBar1 = new VScrollBar();
			this.panel1 = new System.Windows.Forms.Panel();
			this.chkTemplate = new System.Windows.Forms.CheckBox();
			this.lblHlpLinked = new System.Windows.Forms.Label();
			this.lblHlpAlone = new System.Windows.Forms.Label();
			this.rdLinkedMode = new System.Windows.Forms.RadioButton();
			this.rdAloneMode = new System.Windows.Forms.RadioButton();
			this.lblTypeOfCellar = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnCreate = new System.Windows.Forms.Button();
			this.lblFilePath = new System.Windows.Forms.Label();
			this.btnChooseFile = new System.Windows.Forms.Button();
			this.lblFileTitle = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.panel2 = new Panel();

			// 
			// vScrollBar1
			// 
			this.vScrollBar1.Location = new Point(224, 0);
			this.vScrollBar1.Maximum = 91;
			this.vScrollBar1.Size = new Size(16, 264);
			this.vScrollBar1.ValueChanged += new EventHandler(OnScrollValueChanged);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.chkTemplate);
			this.panel1.Controls.Add(this.lblHlpLinked);
			this.panel1.Controls.Add(this.lblHlpAlone);
			this.panel1.Controls.Add(this.rdLinkedMode);
			this.panel1.Controls.Add(this.rdAloneMode);
			this.panel1.Controls.Add(this.lblTypeOfCellar);
			this.panel1.Controls.Add(this.btnCancel);
			this.panel1.Controls.Add(this.btnCreate);
			this.panel1.Controls.Add(this.lblFilePath);
			this.panel1.Controls.Add(this.btnChooseFile);
			this.panel1.Controls.Add(this.lblFileTitle);
			this.panel1.Controls.Add(this.lblTitle);
			this.panel1.Size = new System.Drawing.Size(240, 272);
			// 
			// chkTemplate
			// 
			this.chkTemplate.Checked = true;
			this.chkTemplate.CheckState = CheckState.Checked;
			this.chkTemplate.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular);
			this.chkTemplate.Location = new System.Drawing.Point(24, 160);
			this.chkTemplate.Size = new System.Drawing.Size(192, 20);
			this.chkTemplate.Text = "Créer à partir du modèle";
			// 
			// lblHlpLinked
			// 
			this.lblHlpLinked.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblHlpLinked.Location = new System.Drawing.Point(32, 208);
			this.lblHlpLinked.Size = new System.Drawing.Size(200, 32);
			this.lblHlpLinked.Text = "Aucun fichier séléctionné.";
			// 
			// lblHlpAlone
			// 
			this.lblHlpAlone.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblHlpAlone.Location = new System.Drawing.Point(32, 128);
			this.lblHlpAlone.Size = new System.Drawing.Size(200, 32);
			this.lblHlpAlone.Text = "Aucun fichier séléctionné.";
			// 
			// rdLinkedMode
			// 
			this.rdLinkedMode.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular);
			this.rdLinkedMode.Location = new System.Drawing.Point(16, 184);
			this.rdLinkedMode.Size = new System.Drawing.Size(184, 20);
			this.rdLinkedMode.Text = "Mode lié";
			this.rdLinkedMode.CheckedChanged += new System.EventHandler(this.rdLinkedMode_CheckedChanged);
			// 
			// rdAloneMode
			//
			this.rdAloneMode.Checked = true;
			this.rdAloneMode.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular);
			this.rdAloneMode.Location = new System.Drawing.Point(16, 104);
			this.rdAloneMode.Size = new System.Drawing.Size(184, 20);
			this.rdAloneMode.Text = "Mode autonome";
			// 
			// lblTypeOfCellar
			// 
			this.lblTypeOfCellar.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblTypeOfCellar.ForeColor = System.Drawing.Color.DarkBlue;
			this.lblTypeOfCellar.Location = new System.Drawing.Point(8, 80);
			this.lblTypeOfCellar.Size = new System.Drawing.Size(224, 20);
			this.lblTypeOfCellar.Text = "Type de cave";
			// 
			// btnCancel
			// 
			this.btnCancel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular);
			this.btnCancel.Location = new System.Drawing.Point(56, 248);
			this.btnCancel.Text = "Annuler";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnCreate
			// 
			this.btnCreate.Enabled = false;
			this.btnCreate.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular);
			this.btnCreate.Location = new System.Drawing.Point(144, 248);
			this.btnCreate.Text = "Créer";
			this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
			// 
			// lblFilePath
			// 
			this.lblFilePath.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblFilePath.Location = new System.Drawing.Point(8, 56);
			this.lblFilePath.Size = new System.Drawing.Size(224, 20);
			this.lblFilePath.Text = "Aucun fichier séléctionné.";
			// 
			// btnChooseFile
			// 
			this.btnChooseFile.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular);
			this.btnChooseFile.Location = new System.Drawing.Point(152, 29);
			this.btnChooseFile.Size = new System.Drawing.Size(24, 20);
			this.btnChooseFile.Text = "...";
			this.btnChooseFile.Click += new System.EventHandler(this.btnChooseFile_Click);
			// 
			// lblFileTitle
			// 
			this.lblFileTitle.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblFileTitle.Location = new System.Drawing.Point(8, 32);
			this.lblFileTitle.Size = new System.Drawing.Size(152, 20);
			this.lblFileTitle.Text = "Emplacement sur le disque";
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblTitle.ForeColor = System.Drawing.Color.DarkBlue;
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Size = new System.Drawing.Size(208, 20);
			this.lblTitle.Text = "Assistant création nouvelle cave";
			// 
			// panel2
			//
			panel2.Controls.Add(panel1);
			panel2.Size = new System.Drawing.Size(224, 272);			
			// 
			// NewCellar
			// 
			this.ControlBox = false;
			this.Controls.Add(panel2);
			this.Controls.Add(vScrollBar1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			this.Text = "Nouvelle cave";
		}
		#endregion

		#region Resize
		/// <summary>
		/// Evénement de redimenssionnement du device
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnScreenSizeChanged(object sender, EventArgs e)
		{
			SetControlLayout();
		}

		/// <summary>
		/// Ajuste les contrôles
		/// </summary>
		private void SetControlLayout()
		{
			panel1.Width = Width - vScrollBar1.Width;
			// panel2 is a fixed viewport beside the scrollbar; panel1 moves inside it and is
			// clipped.
			panel2.Size = new Size(Width - vScrollBar1.Width, Height);

			vScrollBar1.Height = Height;
						
			// Scroll
			if (panel1.Height > Height)
			{
				vScrollBar1.Left = Width - vScrollBar1.Width;
				vScrollBar1.Visible = true;
				// The range covers the overflow plus one LargeChange. For example, panel1 272 high
				// in a 188-high form gives Maximum 114, and the highest reachable Value is 114 -
				// 30 + 1 = 85.
				vScrollBar1.Maximum = panel1.Height - Height + 30;
				vScrollBar1.LargeChange = 30;
			}
			else
			{
				// With no overflow the scrollbar is hidden, but panel1's current Top is left as it
				// is.
				vScrollBar1.Visible = false;
			}

			line.Width = panel2.Width;
			titleLine.Width = panel2.Width;
			typeLine.Width = panel2.Width;

			// Fixed button positions replace the designer's values of 56 and 144.
			btnCancel.Left = 20;
			btnCreate.Left = 112;

		}

		/// <summary>
		/// Controle des événements de scroll vertical
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnScrollValueChanged(object sender, EventArgs e)
		{
			// A negative Top shifts the content up by the scroll amount, so Value 85 moves panel1
			// to -85.
			panel1.Top = -vScrollBar1.Value;
		}
		#endregion
	
		private Button btnCancel;
		private Button btnCreate;
		#region Separtion lines
		private Line line = null;
		private Line titleLine = null;
		private Line typeLine = null;
		#endregion
		#endregion
	}
}
