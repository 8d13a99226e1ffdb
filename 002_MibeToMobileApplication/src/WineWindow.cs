/*
 * Edits one Wine inside a TabPageWindow. The constructor builds the command list, creates the
 * general page and subscribes to SIP, screen-size and wine property events. The rack, purchase,
 * note, image and statistics pages are created only when first chosen from the Tab context menu or
 * through the TabPage setter. They are all stacked at the origin, and only one is visible at a
 * time. Edits collect in the wine's workqueues until Save binds the general page, saves the wine,
 * applies the queues and takes a backup point; Close asks whether to save, restores that backup
 * point and unsubscribes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MibeTo.Mobile.Framework;
using MibeTo.Mobile.Application.Component;
using MibeTo.Mobile.Application.Layer;
using System.ComponentModel;

namespace MibeTo.Mobile.Application
{
    public class WineWindow : DefaultWindow, IWineWindow
    {
        /// <summary>
        /// Tab page that hosts every sub-page; Dispose sets it to null so a repeated Dispose skips
        /// the teardown.
        /// </summary>
        private TabPageWindow m_window = null;
        /// <summary>
        /// Built once by RegisterCommands and returned as-is by GetCommands.
        /// </summary>
        private WindowCommand[] commands = null;
        private Wine m_wine = null;
        private WGeneral m_wGeneral = null;
        private WNote m_wNote = null;
        private WTextRack m_wTextRack = null;
        private WPurchase m_wPurchase = null;
        private WImage m_wImage = null;
        private WStats m_wStat = null;
        /// <summary>
        /// Makes FireActivate load the general page headers only on the first activation.
        /// </summary>
        private bool m_activated = false;
        /// <summary>
        /// True only while the Delete command runs Close, so that Close skips the save prompt and
        /// the placement offer.
        /// </summary>
        private bool isDeleting = false;
        /// <summary>
        /// Tab navigation menu, built on first use by EnsureContextMenuCreated.
        /// </summary>
        private ContextMenu m_menu = null;

        /// <summary>
        /// Command ids start at 16, so Delete is 17 and Tab is 18; OnCommand compares against these
        /// same values.
        /// </summary>
        private enum CommandList : byte { Save = 16, Delete, Tab }

        #region General Stuff

        /// <summary>
        /// The order matters here: RegisterCommands reads the active cellar, and m_wGeneral must
        /// exist before the event handlers can run EnsureControlsVisible. Caption reads m_wine, so
        /// it comes after the assignment, and FireLoad runs last.
        /// </summary>
        internal WineWindow(IApplication application, Wine wine)
            : base(application)
        {
            m_window = new TabPageWindow(this);
            m_wine = wine;

            RegisterCommands();
            RegisterControls();
            RegisterEvents();

            m_window.Text = this.Caption;
            RegisterTabWindow(m_window);
            FireLoad();
        }

        /// <summary>
        /// Every subscription made here must be mirrored in UnRegisterEvents, which Close calls;
        /// removing through a new delegate works because delegates compare equal by target and
        /// method.
        /// </summary>
        private void RegisterEvents()
        {
            this.Application.SipEnabledChanged += new EventHandler(Application_SipEnabledChanged);
            this.Application.DeviceManager.ScreenSizeChanged += new EventHandler(OnScreenSizeChanged);
            m_wine.PropertyChanged += new PropertyChangedEventHandler(m_wine_PropertyChanged);
        }

        private void UnRegisterEvents()
        {
            this.Application.SipEnabledChanged -= new EventHandler(Application_SipEnabledChanged);
            this.Application.DeviceManager.ScreenSizeChanged -= new EventHandler(OnScreenSizeChanged);
            m_wine.PropertyChanged -= new PropertyChangedEventHandler(m_wine_PropertyChanged);
        }

        /// <summary>
        /// Only the general page is created eagerly; its size is then trimmed by
        /// EnsureControlsVisible and its width set by RedefineControlsWidth.
        /// </summary>
        private void RegisterControls()
        {
            Application.Animate(AnimationType.Build);
                
            m_wGeneral = new WGeneral(m_wine, Application);
            m_wGeneral.SetCellar(Application.ActiveCellar);
            m_wGeneral.Size = new Size(((OCApplication)Application).Main.Width, ((OCApplication)Application).Main.GetContainerHeight());
            m_wGeneral.Location = new Point(0, 0);
            m_wGeneral.RequestAssemblies += new EventHandler(RequestAssemblies);
            m_window.Controls.Add(m_wGeneral);
            EnsureControlsVisible();
            RedefineControlsWidth();

            Application.StopAnimate();
        }

        /// <summary>
        /// Under a wait cursor, stops the general page's spy and disposes the tab page together
        /// with its child pages, then hands off to the base class.
        /// </summary>
        protected override void Dispose()
        {
            if (m_window != null)
            {
                Application.SetCursor(true);
                this.m_wGeneral.UnRegisterSpy();
                m_window.Dispose();
                m_window = null;
                Application.SetCursor(false);
            }

            base.Dispose();
        }

        /// <summary>
        /// Header loading is deferred until the window is first activated, instead of happening in
        /// the constructor.
        /// </summary>
        internal override void FireActivate()
        {
            if (!m_activated)
            {
                m_activated = true;

                Application.SetCursor(true);
                m_wGeneral.LoadHeaders();
                Application.SetCursor(false);
            }
            
            base.FireActivate();
        }

        void Application_SipEnabledChanged(object sender, EventArgs e)
        {
            EnsureControlsVisible();
        }

        /// <summary>
        /// Reserves 25 pixels of the main container; for example, a container 268 pixels high
        /// leaves 243.
        /// </summary>
        private int GetAvailableHeight()
        {
            return ((OCApplication)Application).Main.GetContainerHeight() - 25;
        }

        /// <summary>
        /// Only pages that already exist are resized here; pages created later take the main width
        /// when they are built.
        /// </summary>
        private void RedefineControlsWidth()
        {
            int width = ((OCApplication)Application).Main.Width;
            m_wGeneral.SetNewWidth(width);
            if (m_wTextRack != null) Utility.SetControlWidth(m_wTextRack, width);
            if (m_wPurchase != null) Utility.SetControlWidth(m_wPurchase, width);
            if (m_wImage != null) Utility.SetControlWidth(m_wImage, width);
            if (m_wNote != null) Utility.SetControlWidth(m_wNote, width);
            if (m_wStat != null) Utility.SetControlWidth(m_wStat, width);
        }

        /// <summary>
        /// With the SIP open, every page loses another 80 pixels: 268 becomes 243, then 163. The
        /// general page also keeps its focused control inside a working area shortened by 80. The
        /// general page is resized through SetNewHeight, while the other pages have Height set
        /// directly.
        /// </summary>
        private void EnsureControlsVisible()
        {
            if (Application.SipEnabled)
            {
                const int MINIMUM_AVAILABLE_SPACE = 80;

                int height = GetAvailableHeight() - MINIMUM_AVAILABLE_SPACE;
                m_wGeneral.SetNewHeight(height);

                Rectangle r = Screen.PrimaryScreen.WorkingArea;
                r.Height -= MINIMUM_AVAILABLE_SPACE;
                m_wGeneral.EnsureFocusedControlVisible(r);
                
                if(m_wTextRack != null) m_wTextRack.Height = height;
                if(m_wPurchase != null) m_wPurchase.Height = height;
                if(m_wImage != null) m_wImage.Height = height;
                if(m_wNote != null) m_wNote.Height = height;
                if(m_wStat != null)m_wStat.Height = height;
            }
            else
            {
                int height = GetAvailableHeight();
                m_wGeneral.SetNewHeight(height);

                if (m_wTextRack != null) m_wTextRack.Height = height;
                if (m_wPurchase != null) m_wPurchase.Height = height;
                if (m_wImage != null) m_wImage.Height = height;
                if (m_wNote != null) m_wNote.Height = height;
                if (m_wStat != null) m_wStat.Height = height;
            }
        }

        #endregion

        /// <summary>
        /// A linked cellar gets two commands, Save and Tab. Any other cellar gets three: Save,
        /// Delete and Tab.
        /// </summary>
        private void RegisterCommands()
        {
            bool isLinkedCellar = Application.ActiveCellar.Linked;
            
            if(isLinkedCellar)
                commands = new WindowCommand[2];
            else
                commands = new WindowCommand[3];

            commands[0] = new WindowCommand(
                    (byte)CommandList.Save, WindowCommandType.Save);
            if (!isLinkedCellar)
            {
                commands[1] = new WindowCommand((byte)CommandList.Delete, WindowCommandType.Delete);
                commands[2] = new WindowCommand(
                    (byte)CommandList.Tab, WindowCommandType.Tab);
            }
            else
            {
                commands[1] = new WindowCommand(
                    (byte)CommandList.Tab, WindowCommandType.Tab);
            }
        }

        #region IWindow Membres
        
        public override WindowType Type 
        { 
            get { return WindowType.Wine; } 
        }

        /// <summary>
        /// A new wine shows "Nouveau vin", a name that is blank or only whitespace shows "Sans
        /// nom", and any other wine shows its name.
        /// </summary>
        public override string Caption
        {
            get
            {
                if (m_wine.State == ObjectState.New)
                    return "Nouveau vin";

                if (m_wine.Name.Trim() == string.Empty)
                    return "Sans nom";

                return m_wine.Name;
            }
        }

        /// <summary>
        /// The save prompt only appears when Changed is true. An unchanged wine keeps saved as
        /// true, so it can still be offered placement.
        /// </summary>
        public override void Close()
        {
            if (!isDeleting)
            {
                bool saved = true;

                if (Changed)
                {
                    Show();

                    if (Application.ShowMessage("Enregistrer les modifications apportées à la fiche ?",
                        MessageBoxIcon.Question, MessageBoxButtons.YesNo) == DialogResult.Yes)

                        Save();
                    else
                        saved = false;
                }

                // Returns the wine to the backup point that Save creates, which drops edits the
                // user chose not to save.
                m_wine.RestoreBackupPoint();

                // Offers placement only when the wine has no rack items and no purchases, was
                // saved or never changed, and is not under manual management.
                if (m_wine.RackItems.Count == 0 && m_wine.Purchases.Count == 0)
                {
                    if (saved && !m_wine.ManualManagement &&
                        Application.ShowMessage("Votre vin n'est pas placé.\nSouhaitez-vous le faire ?",
                        MessageBoxIcon.Question, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // Any placements picked in the dialog are applied straight away, because
                        // the wine was already saved before this point.
                        ShowChildDialog(WineChildWindowType.RackItems);

                        //1) Apply changes
                        if (m_wine.RackItemWorkqueue.Count > 0)
                            m_wine.RackItemWorkqueue.Apply(true);
                    }
                }
            }

            // This runs on both paths, including deletion, so the handlers are always detached
            // before the base Close.
            UnRegisterEvents();
            base.Close();
        }

        public override WindowCommand[] GetCommands()
        {
            return commands;
        }

        /// <summary>
        /// All three commands are passed on to base.OnCommand once they are handled, and the Delete
        /// path does this as well.
        /// </summary>
        public override void OnCommand(byte command)
        {
            if (command == (int)CommandList.Save)
            {
                Save();
            }
            else if (command == (int)CommandList.Tab)
            {
                EnsureContextMenuCreated();
                // The menu opens at the current mouse position over the main window.
                m_menu.Show(((OCApplication)Application).Main, Control.MousePosition);
            }
            else if (command == (int)CommandList.Delete)
            {
                // A wine that was never saved cannot be deleted; the user gets a message and the
                // base class is not called.
                if (m_wine.State == ObjectState.New)
                {
                    Application.ShowMessage("Le vin n'est pas enregistré.",
                    MessageBoxIcon.Information, MessageBoxButtons.OK);
                    return;
                }
                
                if (Application.ShowMessage("Etes vous-sur de vouloir supprimer le vin ?",
                    MessageBoxIcon.Question, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // The flag is set around Close so that closing skips the save prompt and the
                    // placement offer; the wine is deleted only once the window has closed.
                    isDeleting = true;
                    Close();
                    isDeleting = false;
                    m_wine.Delete();
                }
            }

            base.OnCommand(command);
        }

        /// <summary>
        /// The menu is built only once. Its first item is a disabled header, and each of the other
        /// items switches to one page.
        /// </summary>
        private void EnsureContextMenuCreated()
        {
            if (m_menu != null) return;

            m_menu = new ContextMenu();
            
            MenuItem mi = new MenuItem();
            mi.Text = "Aller à :";
            mi.Enabled = false;
            m_menu.MenuItems.Add(mi);

            mi = new MenuItem();
            mi.Text = "Informations";
            mi.Click += new EventHandler(mnuGeneral_Click);
            m_menu.MenuItems.Add(mi);

            mi = new MenuItem();
            mi.Text = "Emplacements";
            mi.Click += new EventHandler(mnuItems_Click);
            m_menu.MenuItems.Add(mi);

            mi = new MenuItem();
            mi.Text = "Achats-Conso";
            mi.Click += new EventHandler(mnuPurchases_Click);
            m_menu.MenuItems.Add(mi);

            mi = new MenuItem();
            mi.Text = "Fiches de dégustations";
            mi.Click += new EventHandler(mnuNote_Click);
            m_menu.MenuItems.Add(mi);

            mi = new MenuItem();
            mi.Text = "Illustration";
            mi.Click += new EventHandler(mnuImage_Click);
            m_menu.MenuItems.Add(mi);

            mi = new MenuItem();
            mi.Text = "Statistiques";
            mi.Click += new EventHandler(mnuStats_Click);
            m_menu.MenuItems.Add(mi);
        }

        public Wine Wine
        {
            get { return m_wine; }
        }

        /// <summary>
        /// True when the image page holds an unsaved change, the general page changed, the wine is
        /// new, or any of the four workqueues has pending items.
        /// </summary>
        private bool Changed
        {
            get
            {
                if (m_wImage != null && m_wImage.HasChange)
                    return true;

                return m_wGeneral.Changed || m_wine.State == ObjectState.New || 
                    m_wine.RackItemWorkqueue.Count > 0 || 
                    m_wine.NoteWorkqueue.Count > 0 || 
                    m_wine.PurchaseWorkqueue.Count > 0 ||
                    m_wine.AssemblyWorkqueue.Count > 0;
            }
        }

        /// <summary>
        /// If nothing changed, only the animation and the cursor are toggled.
        /// </summary>
        public void Save()
        {
            Application.Animate(AnimationType.Save);
            Application.SetCursor(true);

            if (Changed)
            {
                //0) Image
                if (m_wImage != null && m_wImage.HasChange)
                {
                    MibeTo.Mobile.Framework.Image image = 
                        (MibeTo.Mobile.Framework.Image)m_wine.Cellar.CreateItem(ObjectType.Image);
                    image.SetPath(m_wImage.Path);
                    image.Save();
                    m_wine.Image = image;
                    image.Dispose();
                    m_wImage.HasChange = false;
                }

                // The general page values are bound to the wine before it is queued for sync and
                // saved, and the workqueues are applied after that.
                m_wGeneral.BindToWine();
                m_wine.SendToSyncQueue();
                m_wine.Save();

                //1) Apply changes
                m_wine.RackItemWorkqueue.Apply(true);
                m_wine.PurchaseWorkqueue.Apply(true);
                m_wine.NoteWorkqueue.Apply(true);
                m_wine.AssemblyWorkqueue.Apply(true);

                if (m_wine.ManualManagement)
                {
                    // Under manual management, the bottle count is raised to match the placed
                    // count. For example, 3 bottles with 5 rack items becomes 5, the page is
                    // rebound and the wine is saved a second time.
                    if (m_wine.Bottles < m_wine.RackItems.Count)
                    {
                        Application.ShowMessage(
                            "Ajustement automatique : nombre de bouteilles inferieur au nombre de bouteilles placées.", MessageBoxIcon.Warning, MessageBoxButtons.OK);
                        m_wine.Bottles = (ushort)m_wine.RackItems.Count;
                        m_wGeneral.BindBottles();
                        m_wine.Save();
                        m_wGeneral.Changed = false;
                    }
                }

                // The new backup point is what a later Close restores.
                m_wine.CreateBackupPoint();
                System.Threading.Thread.Sleep(200);
            }
            
            Application.SetCursor(false);
            Application.StopAnimate();
        }

        /// <summary>
        /// The getter always reports General, whatever page is on screen. The setter hides every
        /// page and then shows or creates the requested one; a value not handled here changes
        /// nothing.
        /// </summary>
        public TabPageType TabPage
        {
            get { return TabPageType.General; }
            set
            {
                if (value == TabPageType.Rack)
                {
                    HideControls();
                    EnsureTextRackControlCreated();
                }
                else if (value == TabPageType.Sales)
                {
                    HideControls();
                    EnsurePurchaseSalesControlCreated();
                }
                else if (value == TabPageType.Image)
                {
                    HideControls();
                    EnsureImageControlCreated();
                }
                else if (value == TabPageType.Note)
                {
                    HideControls();
                    EnsureNoteControlCreated();
                }
                else if (value == TabPageType.Stat)
                {
                    HideControls();
                    EnsureStatControlCreated();
                }
                else if (value == TabPageType.General)
                {
                    HideControls();
                    m_wGeneral.Visible = true;
                }
            }
        }

        /// <summary>
        /// RackItems opens the placement dialog with no rack preselected. PurchaseSales and Notes
        /// create a new item from the cellar, tie it to this wine and open its editor. Any other
        /// type does nothing.
        /// </summary>
        public void ShowChildDialog(WineChildWindowType type)
        {
            if (type == WineChildWindowType.RackItems)
                ShowRackItemsDialog(null);
            else if (type == WineChildWindowType.PurchaseSales)
            {
                PurchaseSales sales =
                    (PurchaseSales)m_wine.Cellar.CreateItem(ObjectType.PurchaseSales);

                sales.Wine = m_wine;
                ShowPurchaseSalesDialog(sales);
            }
            else if (type == WineChildWindowType.Notes)
            {
                Note note =
                    (Note)m_wine.Cellar.CreateItem(ObjectType.Note);

                note.Wine = m_wine;
                ShowNoteDialog(note);
            }
        }

        #endregion

        #region Selection des pages

        /// <summary>
        /// Each menu handler hides every page and shows its own under a wait cursor; pages other
        /// than the general one are created on first use.
        /// </summary>
        private void mnuGeneral_Click(object sender, EventArgs e)
        {
            Application.SetCursor(true);
            HideControls();
            m_wGeneral.Visible = true;
            Application.SetCursor(false);
        }

        private void mnuItems_Click(object sender, EventArgs e)
        {
            Application.SetCursor(true);
            HideControls();
            EnsureTextRackControlCreated();
            Application.SetCursor(false);
        }

        private void mnuPurchases_Click(object sender, EventArgs e)
        {
            Application.SetCursor(true);
            HideControls();
            EnsurePurchaseSalesControlCreated();
            Application.SetCursor(false);
        }

        private void mnuImage_Click(object sender, EventArgs e)
        {
            Application.SetCursor(true);
            HideControls();
            EnsureImageControlCreated();
            Application.SetCursor(false);
        }

        private void mnuStats_Click(object sender, EventArgs e)
        {
            Application.SetCursor(true);
            HideControls();
            EnsureStatControlCreated();
            Application.SetCursor(false);
        }
        
        private void mnuNote_Click(object sender, EventArgs e)
        {
            Application.SetCursor(true);
            HideControls();
            EnsureNoteControlCreated();
            Application.SetCursor(false);
        }

        #endregion

        #region Affichage des Rangements/Achats/Notes

        /// <summary>
        /// Pages that were never created stay null and are skipped.
        /// </summary>
        private void HideControls()
        {
            if (m_wGeneral.Visible) m_wGeneral.Visible = false;
            if (m_wTextRack != null && m_wTextRack.Visible) m_wTextRack.Visible = false;
            if (m_wPurchase != null && m_wPurchase.Visible) m_wPurchase.Visible = false;
            if (m_wImage != null && m_wImage.Visible) m_wImage.Visible = false;
            if (m_wNote != null && m_wNote.Visible) m_wNote.Visible = false;
            if (m_wStat != null && m_wStat.Visible) m_wStat.Visible = false;
        }
        
        /// <summary>
        /// The page is created once at the full available height, and EnsureControlsVisible then
        /// shrinks it if the SIP is open. Every call makes it visible.
        /// </summary>
        private void EnsureImageControlCreated()
        {
            if (m_wImage == null)
            {
                m_wImage = new WImage(m_wine);
                m_wImage.Size = new Size(((OCApplication)Application).Main.Width, GetAvailableHeight());
                m_wImage.Location = new Point(0, 0);
                m_window.Controls.Add(m_wImage);
                EnsureControlsVisible();
            }
            m_wImage.Visible = true;
        }

        /// <summary>
        /// Choosing a rack on this page opens the placement dialog for that rack.
        /// </summary>
        private void EnsureTextRackControlCreated()
        {
            if (m_wTextRack == null)
            {
                m_wTextRack = new WTextRack(m_wine);
                m_wTextRack.Size = new Size(((OCApplication)Application).Main.Width, GetAvailableHeight());
                m_wTextRack.Location = new Point(0, 0);
                m_window.Controls.Add(m_wTextRack);
                m_wTextRack.RackSelected += new EventHandler(m_wTextRack_RackSelected);
                EnsureControlsVisible();
            }
            m_wTextRack.Visible = true;
        }

        void m_wTextRack_RackSelected(object sender, EventArgs e)
        {
            ShowRackItemsDialog(m_wTextRack.Selected);
        }

        /// <summary>
        /// A null rack opens the dialog with no rack preselected. The text rack page is refreshed
        /// afterwards, but only if it exists.
        /// </summary>
        private void ShowRackItemsDialog(Rack rack)
        {
            Application.Animate(AnimationType.Build);

            SelectRackItems form =
                new SelectRackItems(Application, m_wine, rack);
            form.ShowDialog();
            form.Dispose();
            form = null;

            if (m_wTextRack != null)
                m_wTextRack.RefreshControl();

            Application.StopAnimate();
        }
        
        /// <summary>
        /// Each property name refreshes only its own page, and only once that page exists.
        /// </summary>
        void m_wine_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RackItems")
            {
                if(m_wTextRack != null)
                    m_wTextRack.RefreshControl();
            }
            else if (e.PropertyName == "PurchaseWorkqueue")
            {
                if(m_wPurchase != null)
                    m_wPurchase.RefreshControl();
            }
            else if (e.PropertyName == "NoteWorkqueue")
            {
                if(m_wNote != null)
                    m_wNote.RefreshControl();
            }
        }
        
        /// <summary>
        /// Besides creating and showing the page, this wires up its select, new and delete events
        /// to the purchase dialog and the workqueue.
        /// </summary>
        private void EnsurePurchaseSalesControlCreated()
        {
            if (m_wPurchase == null)
            {
                m_wPurchase = new WPurchase(m_wine);
                m_wPurchase.Size = new Size(((OCApplication)Application).Main.Width, GetAvailableHeight());

                m_wPurchase.Location = new Point(0, 0);
                m_window.Controls.Add(m_wPurchase);
                m_wPurchase.PurchaseSalesSelected += new EventHandler(m_wPurchase_PurchaseSalesSelected);
                m_wPurchase.NewPurchase += new EventHandler(m_wPurchase_NewPurchase);
                m_wPurchase.PurchaseSalesDeleted += new EventHandler(m_wPurchase_PurchaseSalesDeleted);
                EnsureControlsVisible();
            }
            m_wPurchase.Visible = true;
        }
        
        private void EnsureStatControlCreated()
        {
            if (m_wStat == null)
            {
                m_wStat = new WStats(m_wine);
                m_wStat.Size = new Size(((OCApplication)Application).Main.Width, GetAvailableHeight());
                m_wStat.Location = new Point(0, 0);
                m_window.Controls.Add(m_wStat);
                EnsureControlsVisible();
            }
            m_wStat.Visible = true;
        }

        /// <summary>
        /// Besides creating and showing the page, this wires up its select, new and delete events
        /// to the note dialog and the workqueue.
        /// </summary>
        private void EnsureNoteControlCreated()
        {
            if (m_wNote == null)
            {
                m_wNote = new WNote(m_wine);
                m_wNote.Size = new Size(((OCApplication)Application).Main.Width, GetAvailableHeight());
                m_wNote.Location = new Point(0, 0);
                m_window.Controls.Add(m_wNote);
                m_wNote.NoteSelected += new EventHandler(m_wNote_NoteSelected);
                m_wNote.NewNote += new EventHandler(m_wNote_NewNote);
                m_wNote.NoteDeleted += new EventHandler(m_wNote_NoteDeleted);
                EnsureControlsVisible();
            }
            m_wNote.Visible = true;
        }

        /// <summary>
        /// Confirming with OK only queues the note as an Update; nothing is written until Save
        /// applies NoteWorkqueue.
        /// </summary>
        private void ShowNoteDialog(Note note)
        {
            Application.Animate(AnimationType.Build);

            //Affichage de la page
            NotePage form = new NotePage(note, Application);
            if (form.ShowDialog() == DialogResult.OK)
            {
                m_wine.NoteWorkqueue.Set(WorkqueueItemType.Update, note);
            }

            //Fermeture de la page
            form.ClearEvents();
            form.Dispose();
            form = null;

            //Rafraichissement
            m_wNote.RefreshControl();

            Application.StopAnimate();
        }

        void m_wNote_NoteSelected(object sender, EventArgs e)
        {
            ShowNoteDialog(m_wNote.Selected);
        }

        void m_wNote_NewNote(object sender, EventArgs e)
        {
            ShowChildDialog(WineChildWindowType.Notes);
        }

        /// <summary>
        /// When the selected note is not yet queued for deletion, the user is asked and the note is
        /// queued as a Delete. When it is already queued, it is re-queued as an Update instead.
        /// </summary>
        void m_wNote_NoteDeleted(object sender, EventArgs e)
        {
            object o =
                m_wine.NoteWorkqueue.Get(WorkqueueItemType.Delete, m_wNote.Selected);

            if (o == null)
            {
                if (Application.ShowMessage("Supprimer la fiche ?",
                    MessageBoxIcon.Question, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    m_wine.NoteWorkqueue.Set(WorkqueueItemType.Delete, m_wNote.Selected);
                }
            }
            else
            {
                m_wine.NoteWorkqueue.Set(WorkqueueItemType.Update, m_wNote.Selected);
            }
        }

        /// <summary>
        /// An error from the editor's constructor is shown in a message box. Confirming with OK
        /// only queues the record as an Update, which Save applies later.
        /// </summary>
        private void ShowPurchaseSalesDialog(PurchaseSales sales)
        {
            Application.Animate(AnimationType.Build);

            //Affichage de la page
            WinePurchase form = null;
            try
            {
                form = new WinePurchase(sales, Application);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            if (form.ShowDialog() == DialogResult.OK)
            {
                m_wine.PurchaseWorkqueue.Set(WorkqueueItemType.Update, sales);
            }

            //Fermeture de la page
            form.Dispose();
            form = null;

            //Rafraichissement
            m_wPurchase.RefreshControl();

            Application.StopAnimate();
        }

        void m_wPurchase_PurchaseSalesSelected(object sender, EventArgs e)
        {
            ShowPurchaseSalesDialog(m_wPurchase.Selected);
        }

        void m_wPurchase_NewPurchase(object sender, EventArgs e)
        {
            ShowChildDialog(WineChildWindowType.PurchaseSales);
        }

        /// <summary>
        /// Works like the note delete handler: the first delete asks and then queues a Delete, and
        /// a second delete re-queues the record as an Update.
        /// </summary>
        void m_wPurchase_PurchaseSalesDeleted(object sender, EventArgs e)
        {
            object o =
                m_wine.PurchaseWorkqueue.Get(WorkqueueItemType.Delete, m_wPurchase.Selected);

            if (o == null)
            {
                if (Application.ShowMessage("Supprimer la fiche ?",
                    MessageBoxIcon.Question, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    m_wine.PurchaseWorkqueue.Set(WorkqueueItemType.Delete, m_wPurchase.Selected);
                }
            }
            else
            {
                m_wine.PurchaseWorkqueue.Set(WorkqueueItemType.Update, m_wPurchase.Selected);
            }
        }

        #endregion

        /// <summary>
        /// Runs when the general page raises RequestAssemblies, and shows the assemblies dialog
        /// modally for this wine.
        /// </summary>
        void RequestAssemblies(object sender, EventArgs e)
        {
            Application.Animate(AnimationType.Build);

            WineAssemblies form = 
                new WineAssemblies(Application, m_wine);
            form.ShowDialog();
            form.Dispose();
            form = null;

            Application.StopAnimate();
        }

        /// <summary>
        /// Heights are recomputed before widths, both for every page that exists.
        /// </summary>
        void OnScreenSizeChanged(object sender, EventArgs e)
        {
            EnsureControlsVisible();
            RedefineControlsWidth();
        }
    }
}
