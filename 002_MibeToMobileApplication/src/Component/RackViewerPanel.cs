/*
 * Shows a rack inside a clipping container panel, scrolled by two scroll bars that move the
 * RackViewer to negative offsets. A tap on a filled slot shows a floating wine preview near the
 * stylus, which a one-shot timer, scrolling, a new data source or a tap on the preview hides
 * again. Tap-and-hold opens a context menu whose entries act on m_contextItem, the item found
 * under the stylus when the menu popped up. SetDatasource feeds the viewer, sizes it through the
 * renderer and only then resets the scroll bars, which depend on that size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application.Component
{
	/// <summary>
	/// Panel comprenant le RackViewer et le controle de Preview
	/// </summary>
	public class RackViewerPanel : Panel
	{
		/// <summary>
		/// Preview lifetime in milliseconds: the timer hides the preview 2.5 seconds after the
		/// latest tap on a bottle.
		/// </summary>
		private const int TIMER_INTERVAL = 2500;

		/// <summary>
		/// Windows CE call that returns the most recent stylus points in screen coordinates;
		/// UpdateContextMenu uses it to find where the tap-and-hold happened.
		/// </summary>
		[DllImport("coredll.dll")]
		extern static bool GetMouseMovePoints(
			Point[] pBuff,  // array of points
			uint iSize,    // array size
			ref uint iRetrieved   // number of points retrieved 
			);

		private IApplication m_application = null;

		// Controles
		private Panel m_container = null;
		/// <summary>
		/// Floating preview; it starts hidden at 1x1 at the origin and m_viewer_RackItemClick
		/// positions and fills it.
		/// </summary>
		private WinePreviewContainer m_previewContainer = null;
		private VScrollBar m_vScroll = null; 
		private HScrollBar m_hScroll = null;
		/// <summary>
		/// Child of m_container, so setting its Top or Left to a negative value scrolls it while
		/// the container clips it.
		/// </summary>
		private RackViewer m_viewer = null;
		private ICellarRenderer m_renderer = null;

		//Diverses
		private Timer m_timer = null;

		// Menu
		private ContextMenu m_menu = new ContextMenu();
		/// <summary>
		/// Menu title; its text and enabled state are rewritten on every popup, and clicking it
		/// opens the wine editor or creates a wine for an empty slot.
		/// </summary>
		private MenuItem m_fTitle = null;
		private MenuItem m_fSep1 = null;
		private MenuItem m_fOpen = null;
		private MenuItem m_fOptions = null;
		private MenuItem m_fSep2 = null;
		private MenuItem m_fConsume = null;
		private MenuItem m_fSep3 = null;
		private MenuItem m_fZoom = null;
		private MenuItem m_fOInfos = null;
		private MenuItem m_fOItems = null;
		private MenuItem m_fOPurchase = null;
		private MenuItem m_fOImage = null;
		private MenuItem m_fONote = null;
		private MenuItem m_fOStat = null;
		private MenuItem m_fTSales = null;
		private MenuItem m_fTItems = null;
		private MenuItem m_fTNote = null;
		private MenuItem  mnuLarge = null;
		private MenuItem  mnuSmall = null;
		private MenuItem  mnuNormal = null;
		private MenuItem m_fSep4 = null;
		private MenuItem m_fTrack = null;
		

		/// <summary>
		/// Item whose preview was last shown, so a second tap on the same bottle keeps the existing
		/// preview content.
		/// </summary>
		private RackItem m_selected = null;
		/// <summary>
		/// Item under the stylus at the last popup, or null; every menu handler reads it.
		/// </summary>
		private RackItem m_contextItem = null;

		/// <summary>
		/// True only while m_fConsume_Click builds and applies a consumption record; exposed
		/// through Consuming.
		/// </summary>
		private bool m_consuming = false;

        /// <summary>
        /// Constructeur de la classe.
        /// </summary>
		public RackViewerPanel(IApplication application)
		{
			m_application = application;
			// m_application must be set first, because the child controls ask it for the cellar
			// renderer.
			CreateChildsControl();
		}

		/// <summary>
		/// Construit les controls fils du panel.
		/// </summary>
		private void CreateChildsControl()
		{
			m_container = new Panel();			
			m_vScroll = new VScrollBar();
			m_hScroll = new HScrollBar();
			m_previewContainer = new WinePreviewContainer();
			m_previewContainer.Visible = false;
			m_previewContainer.Location = new Point(0, 0);
			m_previewContainer.Size = new Size(1, 1);
			// Default preview; SetWinePreview can replace it later.
			m_previewContainer.WinePreview = new WPNew1();
			m_previewContainer.Click += new EventHandler(m_previewContainer_Click);


			m_vScroll.Minimum = 0;
			m_hScroll.Minimum = 0;

			// Values of both bars are pixel offsets of the viewer, so one arrow press moves it 25
			// pixels.
			m_vScroll.SmallChange = 25;
			m_hScroll.SmallChange = 25;

			m_vScroll.ValueChanged += new EventHandler(m_vScroll_ValueChanged);
			m_hScroll.ValueChanged += new EventHandler(m_hScroll_ValueChanged);

			// The same renderer draws the rack inside RackViewer and hit-tests points for both the
			// viewer and the context menu, so their coordinates must agree.
			m_renderer = m_application.CreateCellarRenderer();
			m_viewer = new RackViewer(m_renderer);

			m_viewer.Location = new Point(0, 0);
			m_viewer.Font = Utility.GetThemeFontRegular();
			m_viewer.RackItemClick += new EventHandler(m_viewer_RackItemClick);
			m_viewer.RackItemDoubleClick += new EventHandler(m_viewer_RackItemDoubleClick);

			// Added first, the preview container is in front of the container and the scroll bars,
			// so it can float over the rack.
			Controls.Add(m_previewContainer);
			Controls.Add(m_container);
			Controls.Add(m_vScroll);
			Controls.Add(m_hScroll);
			m_container.Controls.Add(m_viewer);

			// Created disabled; m_viewer_RackItemClick starts it and m_timer_Tick stops it.
			m_timer = new Timer();	
			m_timer.Tick += new EventHandler(m_timer_Tick);
			
			// Must run after m_viewer exists, because the menu is attached to the viewer.
			BuildContextMenu();
		}

		public void SetWinePreview(IWinePreview preview)
		{
			m_previewContainer.WinePreview = preview;
		}

		/// <summary>
		/// Libère la memoire
		/// </summary>
		internal void Clear()
		{
			// Only the timer is released here.
			m_timer.Tick -= new EventHandler(m_timer_Tick);
			m_timer.Dispose();
		}

		private void BuildContextMenu()
		{
			m_fTitle = new MenuItem();
			m_fTitle.Text = "TODO";
			m_fSep1 = new MenuItem();
			// A "-" text turns the item into a separator.
			m_fSep1.Text = "-";
			m_fOpen = new MenuItem();
			m_fOpen.Text = "Ouvrir";
			m_fOptions = new MenuItem();
			m_fOptions.Text = "Options";
			m_fSep2 = new MenuItem();
			m_fSep2.Text = "-";
			m_fConsume = new MenuItem();
			m_fConsume.Text = "Consommer";
			m_fSep3 = new MenuItem();
			m_fSep3.Text = "-";
			m_fZoom = new MenuItem();
			m_fZoom.Text = "Zoom";
			m_fSep4 = new MenuItem();
			m_fSep4.Text = "-";
			m_fTrack = new MenuItem();
			m_fTrack.Text = "Mettre en surbrillance";

			// Insertion order is the display order; SetMenuItems later toggles every one of these
			// top-level entries, separators included.
			m_menu.MenuItems.Add(m_fTitle);
			m_menu.MenuItems.Add(m_fSep1);
			m_menu.MenuItems.Add(m_fOpen);
			m_menu.MenuItems.Add(m_fOptions);
			m_menu.MenuItems.Add(m_fSep2);
			m_menu.MenuItems.Add(m_fConsume);
			m_menu.MenuItems.Add(m_fSep3);
			m_menu.MenuItems.Add(m_fZoom);
			m_menu.MenuItems.Add(m_fSep4);
			m_menu.MenuItems.Add(m_fTrack);

			mnuSmall = new MenuItem();
			mnuSmall.Text = "Petit";
			mnuNormal = new MenuItem();
			mnuNormal.Text = "Normal";
			mnuLarge = new MenuItem();
			mnuLarge.Text = "Large";

			m_fZoom.MenuItems.Add(mnuSmall);
			m_fZoom.MenuItems.Add(mnuNormal);
			m_fZoom.MenuItems.Add(mnuLarge);

			m_fOInfos = new MenuItem();
			m_fOInfos.Text = "Informations";
			m_fOItems = new MenuItem();
			m_fOItems.Text = "Emplacements";
			m_fOPurchase = new MenuItem();
			m_fOPurchase.Text = "Achats-Conso";
			m_fOImage = new MenuItem();
			m_fOImage.Text = "Illustration";
			m_fONote = new MenuItem();
			m_fONote.Text = "Fiches de dégustations";
			m_fOStat = new MenuItem();
			m_fOStat.Text = "Statistiques";

			m_fOpen.MenuItems.Add(m_fOInfos);
			m_fOpen.MenuItems.Add(m_fOItems);
			m_fOpen.MenuItems.Add(m_fOPurchase);
			m_fOpen.MenuItems.Add(m_fONote);
			m_fOpen.MenuItems.Add(m_fOImage);
			m_fOpen.MenuItems.Add(m_fOStat);			

			m_fTItems = new MenuItem();
			m_fTItems.Text = "Gérer les bouteilles";
			m_fTSales = new MenuItem();
			m_fTSales.Text = "Nouv. fiche achats-conso";
			m_fTNote = new MenuItem();
			m_fTNote.Text = "Nouv. fiche dégustation";
			m_fOptions.MenuItems.Add(m_fTItems);
			m_fOptions.MenuItems.Add(m_fTSales);
			m_fOptions.MenuItems.Add(m_fTNote);

			m_fOStat.Click += new EventHandler(m_fOStat_Click);
			m_fTNote.Click += new EventHandler(m_fTNote_Click);
			m_fTitle.Click += new EventHandler(m_fTitle_Click);
			m_fConsume.Click += new EventHandler(m_fConsume_Click);
			m_fOInfos.Click +=new EventHandler(m_fOInfos_Click);
			m_fOItems.Click +=new EventHandler(m_fOItems_Click);
			m_fONote.Click += new EventHandler(m_fONote_Click);
			m_fOPurchase.Click += new EventHandler(m_fOPurchase_Click);		
			m_fTItems.Click += new EventHandler(m_fTItems_Click);
			m_fTSales.Click += new EventHandler(m_fTSales_Click);
			m_fOImage.Click += new EventHandler(m_fOImage_Click);
			
			mnuSmall.Click += new EventHandler(mnuSmall_Click);
			mnuNormal.Click += new EventHandler(mnuNormal_Click);
			mnuLarge.Click += new EventHandler(mnuLarge_Click);

			m_fTrack.Click += new EventHandler(m_fTrack_Click);

			m_viewer.ContextMenu = m_menu;
			// Popup refreshes the title and enabled states just before the menu is shown.
			m_menu.Popup += new EventHandler(m_menu_Popup);
		}		

		private void ReorderControls()
		{
			// Container fills the area left of the vertical bar and above the horizontal bar; e.g.
			// a 240x300 panel with 13-pixel bars gives a 227x287 container.
			m_container.Size = new Size(this.Width - m_vScroll.Width, this.Height - m_hScroll.Height);
			m_container.Location = new Point(0,0);

			m_vScroll.Height = Height - m_hScroll.Height;
			m_vScroll.Location = new Point(this.Width - m_vScroll.Width, 0);
			
			m_hScroll.Width = Width - m_vScroll.Width;
			m_hScroll.Location = new Point(0, this.Height - m_hScroll.Height);			
		}
		internal void EnsureScrollBars()
		{
			if(m_viewer != null)
			{
				// Scroll range is the viewer size minus the panel size plus 20, never below 0;
				// e.g. a 500-pixel-high viewer in a 300-pixel panel gives Maximum 220, so Top can
				// go to -220.
				m_vScroll.Maximum = Math.Max(0, m_viewer.Height - Height + 20);
				m_hScroll.Maximum = Math.Max(0, m_viewer.Width - Width + 20);
				// Values are reset and the viewer is moved back to the origin explicitly, because
				// setting an unchanged Value raises no ValueChanged.
				m_vScroll.Value = 0;
				m_hScroll.Value = 0;
				m_viewer.Location = new Point(0, 0);
			}
		}
		
		/// <summary>
		/// Met a jour la source de donnée de la cave à afficher.
		/// </summary>
		internal void SetDatasource(Rack rack)
		{
			HidePreview();
			if(rack != null)
			{
				// Size mode is copied from settings before sizing, because the renderer's
				// preferred size depends on it; SetDataSource also drops the cached bitmap so the
				// next paint redraws.
				m_viewer.SizeMode = ((OCApplication)m_application).Settings.SizeMode;
				m_viewer.SetDataSource(rack, ((OCApplication)m_application).Legends.Legends);
				m_viewer.DetermineControlSize();
				m_viewer.Invalidate();
				EnsureScrollBars();
				if(m_viewer.Visible == false)
				{
					m_viewer.Visible = true;
				}
			}
			else
			{
				// A null rack only hides the viewer; scroll bar ranges are left as they were.
				m_viewer.Visible = false;
			}
		}

		/// <summary>
		/// Unlike SetDatasource, keeps the current size mode and does not reset the scroll bars, so
		/// the scroll position is kept.
		/// </summary>
		internal void RefreshDatasource(Rack rack)
		{
			HidePreview();
			m_viewer.SetDataSource(rack, ((OCApplication)m_application).Legends.Legends);
			m_viewer.DetermineControlSize();
			m_viewer.Invalidate();
			if(m_viewer.Visible == false)
			{
				m_viewer.Visible = true;
			}
		}

		/// <summary>
		/// Surcharge de OnResize
		/// </summary>
		/// <param name="e">EventArgs.</param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			ReorderControls();
			// Every resize also scrolls back to the top-left corner.
			EnsureScrollBars();
		}

		private void m_vScroll_ValueChanged(object sender, EventArgs e)
		{
			if(m_viewer!= null)
			{
				// Moving the viewer up by the bar value scrolls it; the preview is hidden because
				// it no longer sits next to its bottle.
				m_viewer.Top = -m_vScroll.Value;
				HidePreview();
			}
		}

		private void m_hScroll_ValueChanged(object sender, EventArgs e)
		{
			if(m_viewer != null)
			{
				m_viewer.Left = -m_hScroll.Value;
				HidePreview();
			}
		}

		private void m_viewer_RackItemDoubleClick(object sender, EventArgs e)
		{
			HidePreview();
			// Selected is not null here because RackViewer raises this event only after a hit. An
			// empty slot gets a new wine named "Nouveau" whose rack workqueue receives the slot
			// before its editor is shown.
			if(m_viewer.Selected.IsEmpty)
			{
				m_application.SetCursor(true);
				Wine w = (Wine)m_application.ActiveCellar.CreateItem(ObjectType.Wine);
				w.Name = "Nouveau";
				IWindow wl = m_application.GetWindow(WindowType.WineEditor, w);
				w.RackItemWorkqueue.Set(WorkqueueItemType.Append, m_viewer.Selected);
				wl.Show();
				m_application.SetCursor(false);
			}
			else
			{
				m_application.SetCursor(true);
				OpenWineWindow(m_viewer.Selected.Wine, TabPageType.Default);
				m_application.SetCursor(false);
			}
		}

		private IWindow OpenWineWindow(Wine w,  TabPageType tabPage)
		{
			// Window is shown before its tab is chosen; the cast expects the wine editor window to
			// implement IWineWindow.
			IWindow wnd = m_application.GetWindow(WindowType.WineEditor, w);
			wnd.Show();

			((IWineWindow)wnd).TabPage = tabPage;

			// Pumps pending messages before returning the window to callers such as
			// m_fTItems_Click, which open a child dialog on it.
			System.Windows.Forms.Application.DoEvents();
			return wnd;
		}


		private void m_viewer_RackItemClick(object sender, EventArgs e)
		{
			// Affiche les informations sur la bouteille
			if(m_viewer.Selected != null && !m_viewer.Selected.IsEmpty)
			{
				// Disabling then enabling restarts the countdown, so the preview stays 2.5 seconds
				// after the latest tap.
				m_timer.Enabled = false;
				m_timer.Interval = TIMER_INTERVAL;
				m_timer.Enabled = true;

				// Stylus screen position in panel coordinates, then shifted 8 scaled pixels down
				// and right.
				Point clickPoint = this.PointToClient(new Point(MousePosition.X, MousePosition.Y));
				clickPoint.X += Utility.ScaleX(8);
				clickPoint.Y += Utility.ScaleY(8);

				// Flips the preview to the other side when it would overflow the container; e.g.
				// container width 227, preview width 120, x 158: 158+120 > 227, so x becomes
				// 158-128 = 30. Negative results are then clamped to 0.
				if(clickPoint.X + m_previewContainer.Width > m_container.Width)
					clickPoint.X -= m_previewContainer.Width + Utility.ScaleX(8);
				if(clickPoint.Y + m_previewContainer.Height > m_container.Height)
					clickPoint.Y -= m_previewContainer.Height + Utility.ScaleY(8);
				if(clickPoint.Y < 0)
					clickPoint.Y = 0;
				if(clickPoint.X < 0)
					clickPoint.X = 0;		

				m_previewContainer.Location = clickPoint;

				
				// C'est une nouvelle selection
				if(m_viewer.Selected != m_selected)
					m_previewContainer.Item = m_viewer.Selected;
				if(m_previewContainer.Visible == false)
					m_previewContainer.Visible = true;
				// Remembered so that a repeat tap on the same bottle skips reassigning Item.
				m_selected = m_viewer.Selected;
			}
			else
			{
				// A tap on an empty slot hides any preview.
				HidePreview();
			}
		}

		/// <summary>
		/// Called from scrolling, data source changes, double taps, taps on the preview and the
		/// timer.
		/// </summary>
		private void HidePreview()
		{
			if(m_previewContainer.Visible)
				m_previewContainer.Visible = false;
		}

		private void m_previewContainer_Click(object sender, EventArgs e)
		{
			HidePreview();
		}

		private void m_menu_Popup(object sender, EventArgs e)
		{
			UpdateContextMenu();
		}

		private void UpdateContextMenu()
		{
			// Room for three points, but only the first is read.
			Point[] points = new Point[3];
			uint numPoints = 0;

			bool succeeded = GetMouseMovePoints(
				points,  
				(uint)points.Length,    
				ref numPoints
				);
			// On failure the menu keeps the title and states of the previous popup, and
			// m_contextItem keeps its previous item.
			if(succeeded)
			{
				//poc a 4 fois moins de precision que la souris...
				points[0].X /= 4;
				points[0].Y /= 4;
				// Screen point to viewer coordinates; since the viewer itself moves when scrolled,
				// the hit test already accounts for the scroll offset.
				Point clickPoint = m_viewer.PointToClient(points[0]);
				RackItem item = m_viewer.GetItemAt(clickPoint);
				m_contextItem = item;
				if(item == null)
				{
					// Nothing under the stylus: every top-level entry, the title included, is
					// disabled; Zoom is re-enabled below.
					m_fTitle.Text = "Element nul";
					SetMenuItems(false);					
				}
				else if(item.IsEmpty)
				{
					// Empty slot: only the title (which creates a wine) and Zoom stay usable, and
					// the title shows the slot's legend.
					m_fTitle.Text = "Element : " + item.GetLegend();
					SetMenuItems(false);
					m_fTitle.Enabled = true;
				}
				else
				{
					SetMenuItems(true);
					string t = item.Wine.Name.Trim();
					if(t == string.Empty) m_fTitle.Text = "(Sans nom)";
					else
					{
						// Long names are cut to 14 characters plus "..."; e.g. a 20-character name
						// becomes 17 characters.
						if(t.Length > 15) t = t.Substring(0, 14) + "...";
						m_fTitle.Text = t;
					}
				}
				// Zoom stays usable whatever was found under the stylus.
				if(!m_fZoom.Enabled)
					m_fZoom.Enabled = true;
				// Unchecks every size entry, then checks the one matching the current setting.
				for(int i = 0; i < m_fZoom.MenuItems.Count; i++)
				{
					if(m_fZoom.MenuItems[i].Checked)
						m_fZoom.MenuItems[i].Checked = false;
				}
				switch(((OCApplication)m_application).Settings.SizeMode)
				{
					case RackSizeMode.Large:
						mnuLarge.Checked = true;
						break;
					case RackSizeMode.Normal:
						mnuNormal.Checked = true;
						break;
					case RackSizeMode.Small:
						mnuSmall.Checked = true;
						break;
				}
			}
		}

		/// <summary>
		/// Only top-level entries change; submenu entries keep their state but cannot be reached
		/// while their parent is disabled.
		/// </summary>
		private void SetMenuItems(bool active)
		{
			for(int i = 0; i < m_menu.MenuItems.Count; i++)
			{
				if(m_menu.MenuItems[i].Enabled != active)
					m_menu.MenuItems[i].Enabled = active;
			}
		}

		private void m_fTitle_Click(object sender, EventArgs e)
		{
			m_application.SetCursor(true);
			// Same path as a double tap on an empty slot: create the wine, queue the slot, then
			// open the editor.
			if(m_contextItem.IsEmpty)
			{
				Wine w = (Wine)m_application.ActiveCellar.CreateItem(ObjectType.Wine);
				w.Name = "Nouveau";
				m_application.GetWindow(WindowType.WineEditor, w);
				w.RackItemWorkqueue.Set(WorkqueueItemType.Append, m_contextItem);
				OpenWineWindow(w, TabPageType.Default);
			}
			else
			{
				OpenWineWindow(m_contextItem.Wine, TabPageType.Default);
			}
			m_application.SetCursor(false);
		}

		private void m_fConsume_Click(object sender, EventArgs e)
		{
			

			// Only filled slots can be consumed. On "Yes", a one-bottle PurchaseSales dated now,
			// whose comment names the location and legend, is queued for sync and appended to the
			// wine's purchase workqueue, which is applied at once. The slot is consumed and queued
			// for sync whatever the answer.
			if(!m_contextItem.IsEmpty)
			{
				if(m_application.ShowMessage("Souhaitez vous générer une fiche ?", MessageBoxIcon.Question, MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					m_consuming = true;
					PurchaseSales ps = (PurchaseSales)m_application.ActiveCellar.CreateItem(ObjectType.PurchaseSales);
					ps.ConsumeBottles = 1;
					ps.Date = DateTime.Now;
					string s = "Consommation d'une bouteille à l'emplacement \"" + m_contextItem.Parent.Name + "\" -> " + m_contextItem.GetLegend();
					ps.Comment = s;
					ps.SendToSyncQueue();
					m_contextItem.Wine.PurchaseWorkqueue.Set(WorkqueueItemType.Append, ps);
					m_contextItem.Wine.PurchaseWorkqueue.Apply(true);
					m_consuming = false;
				}
				m_contextItem.Consume();
				m_contextItem.SendToSyncQueue();
			}
		}

		public bool Consuming
		{
			get {return m_consuming;}
		}

		private void m_fOInfos_Click(object sender, EventArgs e)
		{
			m_application.SetCursor(true);
			OpenWineWindow(m_contextItem.Wine, TabPageType.General);
			m_application.SetCursor(false);
		}

		private void m_fOItems_Click(object sender, EventArgs e)
		{
			m_application.SetCursor(true);
			OpenWineWindow(m_contextItem.Wine, TabPageType.Rack);
			m_application.SetCursor(false);
		}

		private void m_fOPurchase_Click(object sender, EventArgs e)
		{
			m_application.SetCursor(true);
			OpenWineWindow(m_contextItem.Wine, TabPageType.Sales);
			m_application.SetCursor(false);
		}
		
		private void m_fTItems_Click(object sender, EventArgs e)
		{
			m_application.SetCursor(true);
			// Opens the editor on its Rack tab, then opens the bottle management dialog over it.
			IWineWindow w = (IWineWindow)OpenWineWindow(m_contextItem.Wine, TabPageType.Rack);
			w.ShowChildDialog(WineChildWindowType.RackItems);
			m_application.SetCursor(false);
		}

		private void m_fTSales_Click(object sender, EventArgs e)
		{
			m_application.SetCursor(true);
			IWineWindow w = (IWineWindow)OpenWineWindow(m_contextItem.Wine, TabPageType.Sales);
			w.ShowChildDialog(WineChildWindowType.PurchaseSales);
			
			m_application.SetCursor(false);
		}

		/// <summary>
		/// Only the setting changes here; this panel reads it back in SetDatasource and on each
		/// menu popup.
		/// </summary>
		private void mnuNormal_Click(object sender, EventArgs e)
		{
			((OCApplication)m_application).Settings.SizeMode = RackSizeMode.Normal;
		}

		private void mnuSmall_Click(object sender, EventArgs e)
		{
			((OCApplication)m_application).Settings.SizeMode = RackSizeMode.Small;
		}

		private void mnuLarge_Click(object sender, EventArgs e)
		{
			((OCApplication)m_application).Settings.SizeMode = RackSizeMode.Large;
		}

		private void m_timer_Tick(object sender, EventArgs e)
		{
			// Disabling the timer makes it one-shot: it fires once per tap on a bottle.
			m_timer.Enabled = false;
			m_timer.Interval = TIMER_INTERVAL;
			HidePreview();		
		}

		private void m_fTrack_Click(object sender, EventArgs e)
		{
			m_application.SetCursor(true);
			// Passes the wine to the viewer, which re-renders its buffer only when the wine
			// differs from the current one; with no context item the highlight is cleared.
			if(m_contextItem != null)
			{
				m_viewer.SetSelectedWine(m_contextItem.Wine);
			}
			else
			{
				m_viewer.SetSelectedWine(null);
			}
			m_application.SetCursor(false);
		}

		private void m_fOImage_Click(object sender, EventArgs e)
		{
			m_application.SetCursor(true);
			OpenWineWindow(m_contextItem.Wine, TabPageType.Image);
			m_application.SetCursor(false);
		}

		private void m_fONote_Click(object sender, EventArgs e)
		{
			m_application.SetCursor(true);
			OpenWineWindow(m_contextItem.Wine, TabPageType.Note);
			m_application.SetCursor(false);
		}

		private void m_fTNote_Click(object sender, EventArgs e)
		{
			m_application.SetCursor(true);
			IWineWindow w = (IWineWindow)OpenWineWindow(m_contextItem.Wine, TabPageType.Note);
			w.ShowChildDialog(WineChildWindowType.Notes);
			m_application.SetCursor(false);
		}

		private void m_fOStat_Click(object sender, EventArgs e)
		{
			m_application.SetCursor(true);
			OpenWineWindow(m_contextItem.Wine, TabPageType.Stat);
			m_application.SetCursor(false);
		}
	}
}
