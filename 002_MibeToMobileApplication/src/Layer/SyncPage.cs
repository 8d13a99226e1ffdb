/*
 * Shows an information page explaining that the synchronisation engine has changed and how to
 * start a new synchronisation. The constructor builds the designer controls, then adds a title to
 * panel1 and replaces the label text with the instructions. The only action closes this form and
 * then the application.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using MibeTo.Mobile.Framework;
using MibeTo.Mobile.Application.Component;

namespace MibeTo.Mobile.Application.Layer
{
	/// <summary>
	/// Page d'information sur la synchronisation de la cave.
	/// </summary>
	internal class SyncPage : System.Windows.Forms.Form
	{
        private System.Windows.Forms.MainMenu dummyMenu;
        private Panel panel1;
        private Label label2;
        private Label lblState;
        private Button btnClose;
        private IApplication m_application = null;
        private ArrayList m_topics = new ArrayList();

        public SyncPage(IApplication application)
        {
            InitializeComponent();
            m_application = application;
            CreateChildControls();
        }

        #region CreateChildControls
        /// <summary>
        /// Création des contrôles enfants
        /// </summary>
        private void CreateChildControls()
        {
            // The title sits at the top of panel1, above the instruction label at y 32, and spans
            // the form width.
            OCLabelTitle title = new OCLabelTitle();
            title.Font = Utility.GetThemeFont();
            title.ForeColor = Utility.GetForeColor();
            title.Location = new Point(0, 4);
            title.Size = new Size(Width, 20);
            title.Text = "Comment synchroniser ma cave ?";
            panel1.Controls.Add(title);

            // Overrides the designer text of label2 with the instructions.
            label2.Text = "Le moteur de synchronisation a évolué.\nPour démarrer une nouvelle synchronisation, télécharger le moteur sur le site http://www.sync-download.example/ et suivez les instructions du fichier LisezMoi.txt.\n\nN'oubliez pas de fermer votre cave.";
        }
        #endregion

        protected override void Dispose( bool disposing )
		{
            base.Dispose( disposing );
		}

        #region Designer Code
        private void InitializeComponent()
        {
            this.dummyMenu = new System.Windows.Forms.MainMenu();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblState = new System.Windows.Forms.Label();
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.btnClose);
            this.panel1.Size = new System.Drawing.Size(240, 272);
            this.label2.Location = new System.Drawing.Point(16, 32);
            this.label2.Size = new System.Drawing.Size(208, 168);
            this.label2.Text = "Selectionnez le type de synchronisation";
            this.btnClose.Location = new System.Drawing.Point(104, 208);
            this.btnClose.Size = new System.Drawing.Size(128, 20);
            this.btnClose.Text = "Fermer la cave";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            this.lblState.Location = new System.Drawing.Point(8, 88);
            this.lblState.Size = new System.Drawing.Size(224, 128);
            this.lblState.Text = "Etat du moteur";
            this.lblState.Visible = false;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblState);
            this.Menu = dummyMenu;
            this.Text = "Mobile Sync.";
        }

        /// <summary>
        /// Closes this page first, then asks the application to close.
        /// </summary>
        private void btnClose_Click(object sender, System.EventArgs e)
        {
            Close();
            m_application.Close();
        }
        #endregion       
    }
}
