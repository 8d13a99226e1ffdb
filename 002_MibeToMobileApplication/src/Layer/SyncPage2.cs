/*
 * Runs a wine-cellar synchronisation from a form: the user picks one of four sync modes and a
 * server, and the form runs the sync client on a background thread while a status label shows its
 * progress. Start gets a SyncClient from ActiveCellar.GetSyncEngine for the chosen mode,
 * subscribes to its Error, Connected and WorkComplete events, locks the controls and starts the
 * thread. Those events may arrive off the UI thread, so their handlers pass UpdateState and
 * ClearVars through ControlInvoker. While m_th is non-null a sync is treated as running, and
 * closing the form asks for confirmation.
 */
#region Using

using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;

using MibeTo.Mobile.Framework;
using MibeTo.Mobile.Application.Component;

#endregion

namespace MibeTo.Mobile.Application.Layer
{
	internal class SyncPage2 : System.Windows.Forms.Form
	{
		#region Private Members

		/// <summary>
		/// Passed to every GetSyncEngine call in Start.
		/// </summary>
		private const int PORT		= 51236;
		
		private System.Windows.Forms.MainMenu dummyMenu;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnStart;
		private System.Windows.Forms.TextBox txtServer;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.Label lblHelp;
		private System.Windows.Forms.Label lblState;
		private System.Windows.Forms.CheckBox chkCraddle;
		
		/// <summary>
		/// Created in the constructor; the client event handlers use it to run UpdateState and
		/// ClearVars on the form.
		/// </summary>
		private ControlInvoker		m_ctlInvoke		= null;
		private IApplication		m_application	= null;
		/// <summary>
		/// Help texts indexed by comboBox1.SelectedIndex, so their order must match the four combo
		/// items added in InitializeComponent.
		/// </summary>
		private System.Collections.ArrayList		m_topics		= new System.Collections.ArrayList();
		#endregion

		public SyncPage2(IApplication application)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_application	= application;
			
			// Must follow InitializeComponent, because it adds to panel1 and styles lblState, and
			// must precede the SelectedIndex assignment below, whose change event reads m_topics.
			CreateChildControls();

			txtServer.Text	= ((OCApplication)application).Settings.Server;
			lblState.Text	= String.Empty;
			m_ctlInvoke		= new ControlInvoker(this);

			this.comboBox1.SelectedIndex = 0;
		}
		
		private void CreateChildControls()
		{
			m_topics.Add("Créée une cave à l'identique de celle sur votre PC. ATTENTION elle est re-créée.");
			m_topics.Add("Seules les modifications effectuées sur le Pocket PC sont envoyées.");
			m_topics.Add("Envoyer et recevoir les mises à jours.\nPocket -> PC - PC -> Pocket.");
			m_topics.Add("Recevoir toutes les illustations.");
			
			OCLabelTitle label	= new OCLabelTitle();
			label.Font			= Utility.GetThemeFont();
			label.ForeColor		= Utility.GetForeColor();
			label.Location		= new Point(0, 4);
			label.Size			= new Size(Width, 20);
			label.Text			= "Moteur de synchronisation - 0.3";
			
			panel1.Controls.Add(label);

			lblState.Font		= Utility.GetThemeFont();
			lblState.BackColor	= Color.LightGray;
			lblState.TextAlign	= ContentAlignment.TopCenter;

			SetControlFont(panel1);
		}

		/// <summary>
		/// Only the direct children of parent are visited, so controls nested deeper keep their
		/// font.
		/// </summary>
		private void SetControlFont(Control parent)
		{
			for (int i = 0; i < parent.Controls.Count; i++)
			{
				if (parent.Controls[i] is TextBox || parent.Controls[i] is Label || parent.Controls[i] is Button || parent.Controls[i] is ComboBox || parent.Controls[i] is CheckBox)
				{
					parent.Controls[i].Font	= Utility.GetThemeFontRegular();
				}
			}
		}

		#region Dispose

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.dummyMenu = new System.Windows.Forms.MainMenu();
			this.panel1 = new System.Windows.Forms.Panel();
			this.chkCraddle = new System.Windows.Forms.CheckBox();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.btnStart = new System.Windows.Forms.Button();
			this.lblHelp = new System.Windows.Forms.Label();
			this.txtServer = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lblState = new System.Windows.Forms.Label();
			this.panel1.Controls.Add(this.chkCraddle);
			this.panel1.Controls.Add(this.comboBox1);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.btnStart);
			this.panel1.Controls.Add(this.lblHelp);
			this.panel1.Controls.Add(this.txtServer);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Size = new System.Drawing.Size(240, 272);
			this.chkCraddle.Location = new System.Drawing.Point(16, 160);
			this.chkCraddle.Size = new System.Drawing.Size(216, 20);
			this.chkCraddle.Text = "Mon pocket PC est sur le craddle";
			this.chkCraddle.CheckStateChanged += new System.EventHandler(this.chkCraddle_CheckStateChanged);
			this.comboBox1.Items.Add("Copie exacte");
			this.comboBox1.Items.Add("Mise à jour rapide");
			this.comboBox1.Items.Add("Mise à jour complete");
			this.comboBox1.Items.Add("Illustrations");
			this.comboBox1.Location = new System.Drawing.Point(16, 56);
			this.comboBox1.Size = new System.Drawing.Size(200, 21);
			this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
			this.label2.Location = new System.Drawing.Point(16, 32);
			this.label2.Size = new System.Drawing.Size(208, 20);
			this.label2.Text = "Selectionnez le type de synchronisation";
			this.btnStart.Location = new System.Drawing.Point(136, 192);
			this.btnStart.Size = new System.Drawing.Size(96, 20);
			this.btnStart.Text = "Démarrer";
			this.btnStart.Click += new System.EventHandler(this.btnStart_Click_1);
			this.lblHelp.Location = new System.Drawing.Point(16, 88);
			this.lblHelp.Size = new System.Drawing.Size(208, 40);
			this.lblHelp.Text = "Receptionne et met à jour tous les objets en provenance de la version PC.";
			this.txtServer.Location = new System.Drawing.Point(120, 134);
			this.txtServer.Size = new System.Drawing.Size(112, 20);
			this.txtServer.Text = "";
			this.label1.Location = new System.Drawing.Point(16, 136);
			this.label1.Size = new System.Drawing.Size(112, 20);
			this.label1.Text = "Adresse du serveur";
			this.lblState.Location = new System.Drawing.Point(8, 88);
			this.lblState.Size = new System.Drawing.Size(224, 128);
			this.lblState.Text = "Etat du moteur";
			this.lblState.Visible = false;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.lblState);
			this.Menu = this.dummyMenu;
			this.Text = "Mobile Sync.";
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Paired with UnRegister, which ClearVars calls once the client reports Error or
		/// WorkComplete.
		/// </summary>
		private void Register(SyncClient client)
		{
			client.Error		+= new EventHandler(client_Error);
			client.Connected	+= new EventHandler(client_Connected);
			client.WorkComplete	+= new EventHandler(client_WorkComplete);
		}

		private void UnRegister(SyncClient client)
		{
			client.Error		-= new EventHandler(client_Error);
			client.Connected	-= new EventHandler(client_Connected);
			client.WorkComplete	-= new EventHandler(client_WorkComplete);
		}

		#endregion

		/// <summary>
		/// arguments[0] is the status text; DoEvents lets the label repaint before control returns.
		/// </summary>
		private void UpdateState(object[] arguments)
		{
			lblState.Text	= arguments[0].ToString();
			System.Windows.Forms.Application.DoEvents();
		}

		/// <summary>
		/// Index 0 asks first; if the user answers No, m_client keeps its previous value (null
		/// before any run) and nothing is started.
		/// </summary>
		private void Start()
		{
			if (this.comboBox1.SelectedIndex == 0)
			{
				// Copie exacte

				if (m_application.ShowMessage("La copie exacte supprime votre cave.\nEtes vous sur de vouloir continuer ?", MessageBoxIcon.Question, MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					string filePath = m_application.ActiveCellar.FilePath;
					// The cellar is closed before Create writes a new file at the same path, then
					// reopened so ActiveCellar refers to the new cellar.
					m_application.Close();

					((OCApplication)m_application).Application.Create(filePath, "__", "__", true, false);

					m_application.Open(filePath);

					m_client = m_application.ActiveCellar.GetSyncEngine(this.txtServer.Text, PORT, SynchronisationType.Complete);

					// close the opened dialog.
					while (m_application.Windows.Count > 1) 
					{
						m_application.Windows[1].Close();
					}
				}
			} 
			else if (this.comboBox1.SelectedIndex == 1)
			{
				m_client = m_application.ActiveCellar.GetSyncEngine(this.txtServer.Text, PORT, SynchronisationType.PartialUpdate);
			} 
			else if (this.comboBox1.SelectedIndex == 2)
			{
				m_client = m_application.ActiveCellar.GetSyncEngine(this.txtServer.Text, PORT, SynchronisationType.CompleteUpdate);
			} 
			else if (this.comboBox1.SelectedIndex == 3)
			{
				m_client = m_application.ActiveCellar.GetSyncEngine(this.txtServer.Text, PORT, SynchronisationType.Image);
			}

			// in case the CLOSE message box cancel.
			if (m_client != null)
			{
				Register(m_client);

				// The thread is created here but started only after the controls are locked and
				// the status label is shown.
				m_th = new Thread(new ThreadStart(m_client.Start));

				btnStart.Enabled		= false;
				btnStart.Visible		= false;
				comboBox1.Enabled		= false;

				lblState.Text		= "Connexion en cours...";
				lblState.BringToFront();
				lblState.Visible	= true;


				m_th.Start();

				Cursor.Current	= Cursors.WaitCursor;
				System.Windows.Forms.Application.DoEvents();
			}
		}

		/// <summary>
		/// A non-null m_th means a sync thread was started and has not yet reported Error or
		/// WorkComplete; answering No cancels the close.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			if (m_th != null)
			{
				e.Cancel		= (MessageBox.Show("Fermer la fenêtre alors qu'une connexion réseau est active peut engendrer l'instabilité du système.\nSouhaitez-vous continuer ?", "MibeTo", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.No);
			}

			// When the cradle box is checked the text box holds the fixed cradle value, so it is
			// not stored in settings.
			if (!chkCraddle.Checked)
				((OCApplication)m_application).Settings.Server = this.txtServer.Text;
			base.OnClosing (e);
		}

		/// <summary>
		/// Restores the start controls and unsubscribes; lblState stays visible with the last
		/// message.
		/// </summary>
		private void ClearVars(object[] arguments)
		{
			this.btnStart.Enabled		= true;
			this.btnStart.Visible		= true;
			this.comboBox1.Enabled		= true;

			UnRegister(m_client);

			Cursor.Current	= Cursors.Default;
			System.Windows.Forms.Application.DoEvents();
		}

		#region Events

		private void client_Error(object sender, EventArgs e)
		{
			System.Exception lastException		= ((SyncClient)sender).GetLastError();

			EventLog2.Write(lastException);

			m_ctlInvoke.Invoke(new MethodCallInvoker(UpdateState), new object[]{ "Une erreur de type \"" + lastException.GetType().ToString() + "\" s'est produite.\nConsultez l'aide en ligne pour plus d'informations.",});

			// ClearVars runs after the error text is shown, so that text stays; clearing m_th
			// afterwards stops OnClosing from prompting.
			m_ctlInvoke.Invoke(new MethodCallInvoker(ClearVars), new object[]{});
			m_th				= null;
		}

		private void client_Connected(object sender, EventArgs e)
		{
			m_ctlInvoke.Invoke(new MethodCallInvoker(UpdateState), new object[] { "Synchronisation en cours...\nL'opération peut durer plusieurs minutes.",});
		}

		private void client_WorkComplete(object sender, EventArgs e)
		{
			m_ctlInvoke.Invoke(new MethodCallInvoker(UpdateState), new object[] { "Votre cave est à jour.",});
			
			m_ctlInvoke.Invoke(new MethodCallInvoker(ClearVars), new object[] {});

			m_th				= null;
		}

		#endregion

		private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			lblHelp.Text	= m_topics[comboBox1.SelectedIndex].ToString();
		}

		/// <summary>
		/// Checking fixes the server field and disables it; unchecking reloads the saved server
		/// from settings and drops the fixed value.
		/// </summary>
		private void chkCraddle_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (chkCraddle.Checked)
			{
				txtServer.Text	= "192.168.55.100";
				txtServer.Enabled	= false;
			} 
			else
			{
				txtServer.Text	= ((OCApplication)m_application).Settings.Server;
				txtServer.Enabled	= true;
			}
		}

		#region Private Members

		private SyncClient m_client		= null;
		private Thread m_th				= null;

		#endregion

		private void btnStart_Click_1(object sender, System.EventArgs e)
		{
			Start();
		}
	}
}
