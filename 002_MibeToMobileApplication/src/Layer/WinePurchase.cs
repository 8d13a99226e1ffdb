/*
 * Form that edits one PurchaseSales record. The constructor fills the controls from that object,
 * and only the save button copies the edited text back into the same object before closing with
 * OK. The input controls sit in ctlsPane, which slides inside the clipping containerPanel as the
 * scroll bar moves. EnsureControlLocation redoes the layout at construction, on resize, on the
 * application's screen-size event and when the soft input panel toggles. OnClosing detaches the
 * two external event subscriptions.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MibeTo.Mobile;
using MibeTo.Mobile.Framework;
using MibeTo.Mobile.Application.Component;

using Microsoft.WindowsCE.Forms;

namespace MibeTo.Mobile.Application.Layer
{
    /// <summary>
    /// Represents WinePurchase class
    /// </summary>
    public class WinePurchase : Form
    {
        #region Variables Locales

        /// <summary>
        /// Define Purchase
        /// </summary>
        private PurchaseSales m_purchase = null;

        /// <summary>
        /// Defines Application
        /// </summary>
        private IApplication m_app = null;

        /// <summary>
        /// Support for the form title
        /// </summary>
        private OCLabelTitle theTitle = null;

        #endregion

        #region Variables UI

        #region Automatic generated

        /// <summary>
        /// Defines mainMenu1
        /// </summary>
        private MainMenu mainMenu1;

        /// <summary>
        /// Defines containerPanel
        /// </summary>
        private Panel containerPanel;

        /// <summary>
        /// Defines ctlsPane
        /// </summary>
        private Panel ctlsPane;

        /// <summary>
        /// Defines txtConsume
        /// </summary>
        private TextBox txtConsume;

        /// <summary>
        /// Defines txtPrice
        /// </summary>
        private TextBox txtPrice;

        /// <summary>
        /// Defines txtPurchase
        /// </summary>
        private TextBox txtPurchase;

        /// <summary>
        /// Defines label6
        /// </summary>
        private Label label6;

        /// <summary>
        /// Defines btnCancel
        /// </summary>
        private Button btnCancel;

        /// <summary>
        /// Defines btnSave
        /// </summary>
        private Button btnSave;

        /// <summary>
        /// Defines txtComment
        /// </summary>
        private TextBox txtComment;

        /// <summary>
        /// Defines label5
        /// </summary>
        private Label label5;

        /// <summary>
        /// Defines label4
        /// </summary>
        private Label label4;

        /// <summary>
        /// Defines label3
        /// </summary>
        private Label label3;

        /// <summary>
        /// Defines cmbContacts
        /// </summary>
        private ComboBox cmbContacts;

        /// <summary>
        /// Defines label2
        /// </summary>
        private Label label2;

        /// <summary>
        /// Defines txtDate
        /// </summary>
        private TextBox txtDate;

        /// <summary>
        /// Defines label1
        /// </summary>
        private Label label1;

        /// <summary>
        /// Defines vScrollBar1
        /// </summary>
        private VScrollBar vScrollBar1;

        /// <summary>
        /// Defines sip
        /// </summary>
        private InputPanel sip;

        #endregion

        #endregion

        #region Constructeurs

        /// <summary>
        /// Initializes a new instance of the <see cref="WinePurchase"/> class.
        /// </summary>
        internal WinePurchase(PurchaseSales ps, IApplication theApp)
        {
            InitializeComponent();

            this.m_app = theApp;

            // This subscribes to an application-wide event. OnClosing removes the handler so the
            // device manager stops calling the form once it closes.
            m_app.DeviceManager.ScreenSizeChanged += new EventHandler(OnScreenSizeChanged);
            sip.EnabledChanged += new EventHandler(OnSIPChanged);

            this.btnCancel.Click += new EventHandler(btnCancel_Click);
            this.btnSave.Click += new EventHandler(btnSave_Click);

            if (ps == null)
            {
                throw new ArgumentNullException("ps");
            }

            // The title is placed on the form itself, above containerPanel at top 24, so it never
            // scrolls. It must exist before EnsureControlLocation runs, because that method
            // resizes it.
            this.theTitle = new OCLabelTitle();
            this.theTitle.Text = "Fiche Achats - Consommations";
            this.theTitle.Font = Utility.GetThemeFont();
            this.theTitle.ForeColor = Utility.GetForeColor();
            this.theTitle.Location = new System.Drawing.Point(0, 0);
			this.theTitle.Size = new System.Drawing.Size(this.Width, 24);
            this.Controls.Add(this.theTitle);

            // With LargeChange 30, the highest reachable Value is Maximum - 30 + 1. This is why
            // EnsureControlLocation adds 30 to the overflow.
            this.vScrollBar1.LargeChange = 30;
            this.vScrollBar1.SmallChange = 3;

            this.m_purchase = ps;

            this.SetControlFont();

            this.containerPanel.Height = this.btnCancel.Bottom + 2;

            // Fills the controls from m_purchase. Nothing is written back until the save button is
            // pressed.
            this.BindDataToUI();

            this.EnsureControlLocation();
            this.Resize += new EventHandler(OnScreenSizeChanged);
        }

        #endregion

        #region Traitements

        /// <summary>
        /// Stretches the title and panels to the width left of the scroll bar and pins the bar to
        /// the right edge. It then fits the visible height and shows the bar only when ctlsPane
        /// overflows.
        /// </summary>
        private void EnsureControlLocation()
        {
            this.theTitle.Width = this.Width;

            this.containerPanel.Width = this.Width - this.vScrollBar1.Width;
            this.ctlsPane.Width = this.containerPanel.Width;

            this.vScrollBar1.Location = new Point(this.Width - this.vScrollBar1.Width, this.vScrollBar1.Top);
            
            // This is the height below the title. When the soft input panel is up,
            // Constant.SIP_HEIGHT is subtracted so the lower fields can still be scrolled into
            // view above it.
            int htt = this.Height - this.containerPanel.Top;
            if (this.sip.Enabled == true)
            {
                htt -= Constant.SIP_HEIGHT;
            }

            this.containerPanel.Height = htt;
            this.vScrollBar1.Height = htt;
            
            // Example: a pane 272 high in a container 200 high gives Maximum 72 + 30 = 102. The
            // highest Value is then 102 - 30 + 1 = 73, which lifts the pane just past its 72-pixel
            // overflow.
            if (this.ctlsPane.Height > this.containerPanel.Height)
            {
                this.vScrollBar1.Visible = true;
                this.vScrollBar1.Maximum = this.ctlsPane.Height - this.containerPanel.Height + 30;
            }
            else
            {
                this.vScrollBar1.Visible = false;
            }

            // This is the width left for the combo and the comment box from their shared left edge
            // of 80, with a 10-pixel margin. For example, a pane 227 wide gives 137.
            int innerWidth = this.ctlsPane.Width - this.cmbContacts.Left - 10;

            Utility.SetControlWidth(this.cmbContacts, innerWidth);
            Utility.SetControlWidth(this.txtComment, innerWidth);

            // Right-aligns the save button with the same 10-pixel margin.
            this.btnSave.Left = this.ctlsPane.Width - (this.btnSave.Width + 10);
        }

        /// <summary>
        /// Delegates compare equal by target and method, so removing a newly built delegate
        /// detaches the one added in the constructor.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            this.m_app.DeviceManager.ScreenSizeChanged -= new EventHandler(this.OnScreenSizeChanged);
            this.sip.EnabledChanged -= new EventHandler(OnSIPChanged);

            base.OnClosing(e);
        }

        /// <summary>
        /// Set the control font
        /// </summary>
        private void SetControlFont()
        {
            // Only direct children of ctlsPane get the regular theme font. The title, which sits
            // on the form, keeps the font set in the constructor.
            for (int i = 0; i < this.ctlsPane.Controls.Count; i++)
            {
                this.ctlsPane.Controls[i].Font = Utility.GetThemeFontRegular();
            }
        }

        #endregion

        #region Visual Studio generated code

        /// <summary>
        /// Finalisation 
        /// </summary>
        protected override void Dispose(bool disposing)
        {
			// The input panel is a component that is not in any Controls collection, so it is
			// disposed explicitly.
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
			this.txtConsume = new System.Windows.Forms.TextBox();
			this.txtPrice = new System.Windows.Forms.TextBox();
			this.txtPurchase = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.txtComment = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.cmbContacts = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtDate = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
			this.sip = new Microsoft.WindowsCE.Forms.InputPanel();
			// 
			// containerPanel
			// 
			this.containerPanel.Controls.Add(this.ctlsPane);
			this.containerPanel.Location = new System.Drawing.Point(0, 24);
			this.containerPanel.Size = new System.Drawing.Size(224, 248);
			// 
			// ctlsPane
			// 
			this.ctlsPane.Controls.Add(this.txtConsume);
			this.ctlsPane.Controls.Add(this.txtPrice);
			this.ctlsPane.Controls.Add(this.txtPurchase);
			this.ctlsPane.Controls.Add(this.label6);
			this.ctlsPane.Controls.Add(this.btnCancel);
			this.ctlsPane.Controls.Add(this.btnSave);
			this.ctlsPane.Controls.Add(this.txtComment);
			this.ctlsPane.Controls.Add(this.label5);
			this.ctlsPane.Controls.Add(this.label4);
			this.ctlsPane.Controls.Add(this.label3);
			this.ctlsPane.Controls.Add(this.cmbContacts);
			this.ctlsPane.Controls.Add(this.label2);
			this.ctlsPane.Controls.Add(this.txtDate);
			this.ctlsPane.Controls.Add(this.label1);
			this.ctlsPane.Size = new System.Drawing.Size(224, 272);
			// 
			// txtConsume
			// 
			this.txtConsume.Location = new System.Drawing.Point(80, 106);
			this.txtConsume.MaxLength = 10;
			this.txtConsume.Size = new System.Drawing.Size(40, 20);
			this.txtConsume.Text = "";
			// 
			// txtPrice
			// 
			this.txtPrice.Location = new System.Drawing.Point(176, 74);
			this.txtPrice.MaxLength = 10;
			this.txtPrice.Size = new System.Drawing.Size(40, 20);
			this.txtPrice.Text = "";
			// 
			// txtPurchase
			// 
			this.txtPurchase.Location = new System.Drawing.Point(80, 74);
			this.txtPurchase.MaxLength = 10;
			this.txtPurchase.Size = new System.Drawing.Size(40, 20);
			this.txtPurchase.Text = "";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(136, 77);
			this.label6.Size = new System.Drawing.Size(40, 20);
			this.label6.Text = "Prix";
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(8, 224);
			this.btnCancel.Text = "Annuler";
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(144, 224);
			this.btnSave.Text = "Enregistrer";
			// 
			// txtComment
			// 
			this.txtComment.Location = new System.Drawing.Point(80, 138);
			this.txtComment.MaxLength = 250;
			this.txtComment.Multiline = true;
			this.txtComment.Size = new System.Drawing.Size(136, 72);
			this.txtComment.Text = "";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(0, 138);
			this.label5.Size = new System.Drawing.Size(80, 20);
			this.label5.Text = "Commentaire";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(0, 109);
			this.label4.Size = new System.Drawing.Size(80, 20);
			this.label4.Text = "Consommation";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(0, 77);
			this.label3.Size = new System.Drawing.Size(48, 20);
			this.label3.Text = "Achat";
			// 
			// cmbContacts
			// 
			this.cmbContacts.Location = new System.Drawing.Point(80, 42);
			this.cmbContacts.Size = new System.Drawing.Size(144, 21);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(0, 44);
			this.label2.Size = new System.Drawing.Size(72, 20);
			this.label2.Text = "Fournisseur";
			// 
			// txtDate
			// 
			this.txtDate.Location = new System.Drawing.Point(80, 10);
			this.txtDate.MaxLength = 10;
			this.txtDate.Size = new System.Drawing.Size(72, 20);
			this.txtDate.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 13);
			this.label1.Size = new System.Drawing.Size(48, 20);
			this.label1.Text = "Date";
			// 
			// vScrollBar1
			// 
			this.vScrollBar1.Location = new System.Drawing.Point(224, 24);
			this.vScrollBar1.Maximum = 91;
			this.vScrollBar1.Size = new System.Drawing.Size(13, 248);
			this.vScrollBar1.ValueChanged += new System.EventHandler(this.vScrollBar1_ValueChanged);
			// 
			// WinePurchase
			// 
			this.ControlBox = false;
			this.Controls.Add(this.vScrollBar1);
			this.Controls.Add(this.containerPanel);
			this.Menu = this.mainMenu1;
			this.Text = "Achats-Conso";

        }

        #endregion

        #endregion

        #region Event Handlers

		/// <summary>
		/// OnSave
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
            // Fields are copied back before DialogResult is set, so the caller sees the edited
            // object as soon as the modal form returns OK.
            this.BindUIToData();

            this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// OnCancel
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
            // Cancel skips BindUIToData, so m_purchase keeps the values it had when the form
            // opened.
            this.DialogResult = DialogResult.Cancel;
		}

        #endregion

        #region Binding

        /// <summary>
        /// Bind data to UI
        /// </summary>
        private void BindDataToUI()
        {
            // Fills cmbContacts with provider items from the purchase's cellar, selecting the
            // current provider. BindUIToData later treats index 0 as no provider.
            Utility.PushBaseItems(this.m_purchase.Cellar,
                                    this.cmbContacts,
                                    ObjectType.Provider,
                                    this.m_purchase.Provider,
                                    true);

            this.txtPrice.Text = this.m_purchase.Price.ToString();
            this.txtPurchase.Text = this.m_purchase.PurchaseBottles.ToString();
            this.txtComment.Text = this.m_purchase.Comment;
            this.txtConsume.Text = this.m_purchase.ConsumeBottles.ToString();
            // The date is shown in the current culture's short format and is parsed back from that
            // text on save.
            this.txtDate.Text = this.m_purchase.Date.ToShortDateString();
        }

        /// <summary>
        /// Bind UI to data
        /// </summary>
        private void BindUIToData()
        {
            this.m_purchase.Date = Utility.TryParse(this.txtDate.Text, System.DateTime.Now);
            this.m_purchase.Comment = this.txtComment.Text;

            // The typed second argument selects the TryParse overload, so bottle counts are parsed
            // as bytes and the price below as a float.
            this.m_purchase.ConsumeBottles = Utility.TryParse(this.txtConsume.Text, (Byte)0);
            this.m_purchase.PurchaseBottles = Utility.TryParse(this.txtPurchase.Text, (Byte)0);

            this.m_purchase.Price = Utility.TryParse(this.txtPrice.Text, (float)0);

            // Index 0, and -1 when nothing is selected, both clear the provider. Any higher index
            // is cast to Provider.
            if (this.cmbContacts.SelectedIndex > 0)
            {
                this.m_purchase.Provider = (Provider)this.cmbContacts.Items[this.cmbContacts.SelectedIndex];
            }
            else
            {
                this.m_purchase.Provider = null;
            }
        }

        #endregion

        #region INPUT Manager

        private void OnScreenSizeChanged(object sender, EventArgs e)
        {
            this.EnsureControlLocation();
        }

        /// <summary>
        /// Showing or hiding the input panel changes the usable height, so the whole layout is
        /// recomputed.
        /// </summary>
        private void OnSIPChanged(object sender, EventArgs e)
        {
            this.EnsureControlLocation();
        }

        #endregion

        private void vScrollBar1_ValueChanged(object sender, EventArgs e)
        {
            // Shifting the inner pane up by the scroll value brings its lower part into the
            // clipped area of containerPanel.
            this.ctlsPane.Top = -this.vScrollBar1.Value;
        }
    }
}
