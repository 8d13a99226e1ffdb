/*
 * Lists a wine's notes in a scrollable panel and turns user actions into three events for the
 * owning form. The top label and the menu's New item raise NewNote. A selection in the viewer or
 * the Open item raises NoteSelected, and the Delete item raises NoteDeleted; the owner reads the
 * target note through Selected. Before the context menu pops up, the tap position from
 * GetMouseMovePoints is hit-tested against the viewer. That sets whether Open and Delete are
 * enabled, and relabels Delete as cancel for a note already queued for deletion. Resizes re-place
 * the scroll bar and container and reset the scroll range from the viewer's height.
 */
namespace MibeTo.Mobile.Application.Component
{
	public class WNote : System.Windows.Forms.Panel
	{
		/// <summary>
		/// Windows CE API from coredll.dll. UpdateContextMenu uses only the first point it returns.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("coredll.dll")][System.Runtime.InteropServices.PreserveSig]
		private static extern bool GetMouseMovePoints(System.Drawing.Point[] pBuff, uint iSize, ref uint iRetrieved);

		/// <summary>
		/// Caption of the Delete item. It is swapped for MNU_CANCEL when the selected note is
		/// already marked deleted.
		/// </summary>
		private const string MNU_DELETE = "Supprimer";
		private const string MNU_CANCEL = "Annuler";

		/// <summary>
		/// All three events carry EventArgs.Empty, so handlers read Selected to learn which note is
		/// meant.
		/// </summary>
		public event System.EventHandler NoteSelected;
		public event System.EventHandler NoteDeleted;
		public event System.EventHandler NewNote;

		private MibeTo.Mobile.Framework.Wine m_wine = null;
		private System.Windows.Forms.VScrollBar m_scroll = null;
		private NoteViewer m_textNote = null;
		private OCLabel m_label = null;
		private System.Windows.Forms.Panel m_container = null;
		private System.Windows.Forms.ContextMenu m_menu = new System.Windows.Forms.ContextMenu();
		private System.Windows.Forms.MenuItem m_fNew = null;
		private System.Windows.Forms.MenuItem m_fOpen = null;
		private System.Windows.Forms.MenuItem m_fSep1 = null;
		private System.Windows.Forms.MenuItem m_fDelete = null;
		
		
		internal WNote(MibeTo.Mobile.Framework.Wine wine)
		{
			
			m_wine = wine;
			this.CreateChildsControls();
		}

		private void CreateChildsControls()
		{
			m_label = new OCLabel();
			m_label.Location = new System.Drawing.Point(3, 0);
			m_label.Size = new System.Drawing.Size(190, 20);
            m_label.Font = Utility.GetThemeFontUnderline();
			m_label.Text = "Cliquez ici pour créer une fiche";
			m_label.Click += new System.EventHandler(m_label_Click);

			m_scroll = new System.Windows.Forms.VScrollBar();
			m_scroll.ValueChanged += new System.EventHandler(m_scroll_ValueChanged);

			m_container = new System.Windows.Forms.Panel();
			m_container.Location = new System.Drawing.Point(2, 20);
			// Based on the initial panel width. EnsureControlsLocation resets this width and the
			// viewer's width on every resize.
			m_container.Width = this.Width - m_scroll.Width;
			
            m_textNote = new NoteViewer();
			m_textNote.Location = new System.Drawing.Point(0, 0);
			m_textNote.SetWine(m_wine);
			m_textNote.Font = Utility.GetThemeFontRegular();
			m_textNote.Selected += new System.EventHandler(m_textNote_Selected);
			m_textNote.Width = m_container.Width;

			this.Controls.Add(m_scroll);
			this.Controls.Add(m_label);
			this.Controls.Add(m_container);

			m_container.Controls.Add(m_textNote);

            BuildContextMenu();
		}

        private void BuildContextMenu()
        {
            m_fNew = new System.Windows.Forms.MenuItem();
            m_fNew.Text = "Nouvelle";
            
            m_fOpen = new System.Windows.Forms.MenuItem();
            m_fOpen.Text = "Ouvrir";

            m_fSep1 = new System.Windows.Forms.MenuItem();
            m_fSep1.Text = "-";

            m_fDelete = new System.Windows.Forms.MenuItem();
            m_fDelete.Text = MNU_DELETE;
            // Delete starts disabled for a linked cellar. UpdateContextMenu applies the same rule
            // again on each popup, after its own enabling.
            if(m_wine.Cellar.Linked)
            {
                m_fDelete.Enabled = false;
            }

            m_menu.MenuItems.Add(m_fNew);
            m_menu.MenuItems.Add(m_fOpen);
            m_menu.MenuItems.Add(m_fSep1);
            m_menu.MenuItems.Add(m_fDelete);

            m_fDelete.Click += new System.EventHandler(m_fDelete_Click);
            m_fOpen.Click += new System.EventHandler(m_fOpen_Click);
            m_fNew.Click += new System.EventHandler(m_fNew_Click);

			// The menu is attached to the viewer, not to the panel, so it opens only over the note
			// list.
			m_textNote.ContextMenu = m_menu;
			m_menu.Popup +=new System.EventHandler(m_menu_Popup);
		}

		private void m_menu_Popup(object sender, System.EventArgs e)
		{
			this.UpdateContextMenu();
		}

		/// <summary>
		/// Adjusts the menu to what lies under the tap. If GetMouseMovePoints returns false,
		/// nothing changes and the menu keeps the state left by the previous popup.
		/// </summary>
		private void UpdateContextMenu()
		{
			System.Drawing.Point[] points = new System.Drawing.Point[3];
			uint retrieved = 0;
			// WinCE
			bool valid =  GetMouseMovePoints(points, (uint)points.Length, ref retrieved);
			if(valid)
			{
				// The coordinates are divided by 4 before conversion. For example, a returned
				// (480, 800) becomes (120, 200), which PointToClient then maps into the viewer.
				points[0].X /= 4;
				points[0].Y /= 4;
				System.Drawing.Point toClient = m_textNote.PointToClient(points[0]);
						
				// A hit enables Open and Delete. Delete reads 'Annuler' when NoteWorkqueue already
				// holds a Deleted entry for SelectedNote, so the same item switches between
				// deleting and cancelling. A miss resets the caption and disables both items.
				if(m_textNote.GetItemAt(toClient))
				{
					if(m_wine.NoteWorkqueue.Get(MibeTo.Mobile.Framework.WorkqueueItemType.Deleted, m_textNote.SelectedNote) != null)
					{
						m_fDelete.Text = MNU_CANCEL;
					}
					else
					{
						m_fDelete.Text = MNU_DELETE;
					}
					m_fDelete.Enabled = true;
					m_fOpen.Enabled = true;		
				}
				else
				{
					m_fDelete.Text = MNU_DELETE;
					m_fDelete.Enabled = false;
					m_fOpen.Enabled = false;		
				}

				// Checked last, so a linked cellar disables Delete even after a hit enabled it.
				if(m_wine.Cellar.Linked)
				{
					m_fDelete.Enabled = false;
				}
			}
		}

		private void FireNoteSelected()
		{
			if(NoteSelected != null)
			{
				NoteSelected(this, System.EventArgs.Empty);
			}
		}

		private void FireNoteDeleted()
		{
			if(NoteDeleted != null)
			{
				NoteDeleted(this, System.EventArgs.Empty);
			}
		}

		public MibeTo.Mobile.Framework.Note Selected
		{
			get
			{
				return m_textNote.SelectedNote;
			}
		}

		private void FireNewNote()
		{
			if(NewNote != null)
			{
				NewNote(this, System.EventArgs.Empty);
			}
		}

		private void EnsureControlsLocation()
		{
			m_scroll.Location = new System.Drawing.Point(this.Width - m_scroll.Width, 20);
			m_scroll.Height = this.Height - 20;

			m_container.Top = 20;
			m_container.Width = this.Width - m_scroll.Width;
			m_container.Height = this.Height - 20;

			// The viewer's width follows the container before DetermineControlSize runs, and
			// OnResize then reads the resulting height in EnsureScrollBar.
			m_textNote.Width = m_container.Width;
			m_textNote.DetermineControlSize();
		}

		/// <summary>
		/// Re-measures the viewer and resets the scroll range without needing a resize.
		/// </summary>
		internal void RefreshControl()
		{
			m_textNote.DetermineControlSize();
			this.EnsureScrollBar();
		}

		internal void EnsureScrollBar()
		{
			// Example: a 500-high viewer in a 280-high container gives Maximum 240. A viewer that
			// fits gives 0.
			m_scroll.Maximum = System.Math.Max(0, m_textNote.Height - m_container.Height + 20);
		}

		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);

			this.EnsureControlsLocation();
			this.EnsureScrollBar();
		}

		private void m_scroll_ValueChanged(object sender, System.EventArgs e)
		{
			// Scrolling shifts the viewer up inside the clipping container by the bar's value.
			m_textNote.Top = - m_scroll.Value;
		}

		private void m_textNote_Selected(object sender, System.EventArgs e)
		{
			this.FireNoteSelected();
		}

		/// <summary>
		/// The top label and the New menu item both lead to NewNote.
		/// </summary>
		private void m_label_Click(object sender, System.EventArgs e)
		{
			this.FireNewNote();
		}

        private void m_fDelete_Click(object sender, System.EventArgs e)
        {
            this.FireNoteDeleted();
        }

        /// <summary>
        /// Open raises the same event as a selection in the viewer, so the owner handles both the
        /// same way.
        /// </summary>
        private void m_fOpen_Click(object sender, System.EventArgs e)
        {
            this.FireNoteSelected();
        }

        private void m_fNew_Click(object sender, System.EventArgs e)
        {
            this.FireNewNote();
        }
	}
}
