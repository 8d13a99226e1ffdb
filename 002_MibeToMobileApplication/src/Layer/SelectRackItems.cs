/*
 * Lets the user pick a rack of the active cellar for a given wine and shows it in a
 * RackSelectorPanel. A combo box lists every object of the cellar's Rack collection, and changing
 * its selection passes that rack and the wine to the viewer. The constructor builds the controls,
 * and LoadRacks then fills the combo and preselects the rack that was passed in, matched by
 * SystemUID, or else the first one. Widths follow Resize and the device ScreenSizeChanged event,
 * which is detached on closing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MibeTo.Mobile.Framework;
using MibeTo.Mobile.Application;

namespace MibeTo.Mobile.Application.Layer
{
    /// <summary>
    /// Page permettant de gérer la selection des différents emplacements pour une même bouteille.
    /// Pour cela on dispose de deux parties, une liste d'emplacements, et un viewer affichant le rangement de l'emplacement selectionné.
    /// </summary>
    internal class SelectRackItems : System.Windows.Forms.Form
    {
        private IApplication m_application = null;
        private Wine m_wine = null;
        private Rack m_rack = null;
        /// <summary>
        /// Built at field initialisation, so it already exists when CreateChildsControls configures
        /// it.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbRackList = new ComboBox();
        private MibeTo.Mobile.Application.Component.RackSelectorPanel m_viewer = null;
        private Label lblTitle = null;
        private Line line = null;

        public SelectRackItems(IApplication application, Wine wine, Rack rack)
        {
            InitializeComponent();
            this.m_application = application;
            this.m_wine = wine;
            // May be null; LoadRacks then selects the first rack in the list.
            this.m_rack = rack;
            this.CreateChildsControls();
            Utility.SetSIPStatus(false);
            m_application.DeviceManager.ScreenSizeChanged += new EventHandler(OnScreenSizeChanged);
            this.Resize += new EventHandler(OnScreenSizeChanged);
        }

        /// <summary>
        /// Suppression des event handlers
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(CancelEventArgs e)
        {
            m_application.DeviceManager.ScreenSizeChanged -= new EventHandler(OnScreenSizeChanged);
            base.OnClosing (e);
        }

        #region CreateChiledControls
        private void CreateChildsControls()
        {
            this.lblTitle = new Label();
            lblTitle.Location = new Point(0, 12);
            lblTitle.Text = "Emplacement :";
            lblTitle.Size = new Size(70,16);
            lblTitle.Font = Utility.GetThemeFontRegular();
            cmbRackList.Location = new Point(70, 10);
            // The combo starts at x 70 beside the label and leaves a 10-pixel right margin, hence
            // Width - 80.
            cmbRackList.Size = new Size(this.Width - 80, 30);
            cmbRackList.Font = Utility.GetThemeFontRegular();

            line = new Line();
            line.BackColor = Color.Black;
            line.Location = new Point(0, 33);
            line.Size = new Size(Width,1);
            m_viewer = new Component.RackSelectorPanel(m_application);
            m_viewer.Location = new Point(0, 35);
            // The viewer fills the form below the separator line at y 33.
            m_viewer.Size = new Size(this.Width, this.Height - 40);
            // With no initial rack, the viewer gets its data only once LoadRacks selects a combo
            // item.
            if(this.m_rack != null)
                this.m_viewer.SetDatasource(m_rack, m_wine);

            Controls.Add(line);
            Controls.Add(cmbRackList);
            Controls.Add(m_viewer);
            Controls.Add(lblTitle);

            // Subscribed before LoadRacks(false), so the initial selection made there also raises
            // the handler and refreshes the viewer.
            cmbRackList.SelectedIndexChanged += new EventHandler(cmbRackList_SelectedIndexChanged);
            this.LoadRacks(false);
        }
        #endregion

        #region CombBox selected event handler
        private void cmbRackList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // chargement des items de sélection pour le rangement
            if(cmbRackList.SelectedIndex > -1)
            {
                // Items hold Rack objects directly, so the selected item is cast back and shown
                // with the current wine.
                m_viewer.SetDatasource((Rack)cmbRackList.Items[cmbRackList.SelectedIndex], this.m_wine);
            }
        }
        #endregion

        #region load list
        /// <summary>
        /// With manageEvent true, the handler is detached during the reload so clearing and
        /// reselecting do not refresh the viewer, and it is reattached at the end.
        /// </summary>
        private void LoadRacks(bool manageEvent)
        {
            if(manageEvent) cmbRackList.SelectedIndexChanged -= new EventHandler(cmbRackList_SelectedIndexChanged);
            Rack oSelected = m_rack;
            // on supprime les anciens items
            cmbRackList.Items.Clear();
            // on charge les rangements dans la liste
            ObjectCollection racks = this.m_application.ActiveCellar.GetCollection((ushort)ObjectType.Rack);
            if(racks != null)
            {
                for(int i = 0; i < racks.Count; i++)
                {
                    cmbRackList.Items.Add(racks[i]);
                    // Matches by SystemUID rather than by reference, so a different instance of
                    // the same rack is still selected.
                    if(oSelected != null && oSelected.SystemUID == racks[i].SystemUID) cmbRackList.SelectedIndex = i;
                }
            }
            // s'il existe au moins un item, on en selectionne un !
            if (cmbRackList.Items.Count > 0)
            {
                // Only when no rack was given. If a rack was given but is not in the collection,
                // no item stays selected and the viewer keeps the rack set in
                // CreateChildsControls.
                if (m_rack == null)
                {
                    cmbRackList.SelectedIndex = 0;
                }
            }
            else m_viewer.Visible = false;
            if(manageEvent) cmbRackList.SelectedIndexChanged += new EventHandler(cmbRackList_SelectedIndexChanged);
        }
        #endregion
        /// <summary>
        /// Dispose des ressources
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );
        }

        #region Designer Code
        private void InitializeComponent()
        {
            // 
            // SelectRackItems
            // 
            this.Text = "Choix des emplacements";

        }
        #endregion

        #region screen size changed event handler
        private void OnScreenSizeChanged(object sender, EventArgs e)
        {
            // modification de la width de la listbox,
            line.Width = ClientSize.Width;
            // Keeps the same 80-pixel allowance as at creation: 70 for the label and a 10-pixel
            // margin.
            cmbRackList.Width = this.ClientSize.Width - 80;
            // idem pour le viewer
            this.m_viewer.Size = new Size(this.ClientSize.Width, this.ClientSize.Height - 40);
        }
        #endregion
    }
}
