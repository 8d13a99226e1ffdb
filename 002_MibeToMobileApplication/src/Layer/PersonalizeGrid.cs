/*
 * Lets the user choose which columns of a DataGrid's first table style are shown, and in what
 * order. Columns whose width is 0 go into the left list (available) and the others into the right
 * list (displayed), both keyed by header text. Add and Remove move entries between the lists, and
 * Up and Down reorder the displayed list. Validating rebuilds the column collection with the
 * displayed columns first, in list order, and the hidden ones after them at width 0. Layout is
 * recomputed at construction, on Resize and on the device's ScreenSizeChanged event, which is
 * detached on closing.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using MibeTo.Mobile.Framework;
using Microsoft.WindowsCE.Forms ;

namespace MibeTo.Mobile.Application.Layer
{
    /// <summary>
    /// Gestion des colonnes d'une liste
    /// </summary>
    internal class PersonalizeGrid : System.Windows.Forms.Form
    {
        /// <summary>
        /// Margin in pixels between the left and right button columns and the client edges.
        /// </summary>
        private const int PADDING = 10;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.ListBox lst1;
        private System.Windows.Forms.ListBox lst2;
        /// <summary>
        /// Only TableStyles[0] of this grid is read and rewritten, so the grid must have at least
        /// one table style.
        /// </summary>
        private DataGrid m_grid = null;
        private IApplication m_application = null;
        private InputPanel inputPanel1;
        /// <summary>
        /// Created in the constructor after InitializeComponent; EnsureControlLocation uses it, so
        /// it must exist before the first layout pass.
        /// </summary>
        private Line line = null;

        public PersonalizeGrid(IApplication application, DataGrid grid)
        {
            InitializeComponent();
            this.m_grid = grid;
            this.m_application = application;
            // Needs the list boxes from InitializeComponent and m_grid already assigned.
            this.LoadColumns();

            line = new Line();
            line.BackColor = Color.Black;
            line.Size = new Size(Width,1);
            line.Location = new Point(0, btnCancel.Top - 5);
            this.Controls.Add(line);
            // Runs after the separator line is added, so every control in Controls, the line
            // included, gets the theme font.
            this.SetControlFont();
            ControlBox = false;

            if (inputPanel1.Enabled) inputPanel1.Enabled = false;
            m_application.DeviceManager.ScreenSizeChanged += new EventHandler(OnScreenSizeChanged);
            // Must come after the line is created, because this also sizes and places the line.
            EnsureControlLocation();
            this.Resize += new EventHandler(OnScreenSizeChanged);
        }

        /// <summary>
        /// Splits the client width in two and stacks the buttons upward from the bottom edge, and
        /// the lists fill the space that is left. For a 240x268 client: middle is 120 and each list
        /// is 115 wide; btnOk is at (156,243), btnDown at y 213 and btnUp at y 188; btnCancel is at
        /// (10,243), button1 at y 213 and btnAdd at y 188. Both lists get height 188 - 28 = 160,
        /// and the line sits at y 238.
        /// </summary>
        private void EnsureControlLocation()
        {
            int middle = ClientSize.Width / 2;
            label2.Location = new Point(middle, label2.Top);
            lst2.Location = new Point(middle, lst2.Top);
            lst2.Width = middle - 5;
            lst1.Width = middle - 5;
            btnOk.Location = new Point(ClientSize.Width - (PADDING + btnOk.Width), ClientSize.Height - 25);
            btnCancel.Location = new Point(PADDING, ClientSize.Height - (25));
            button1.Location = new Point(PADDING, btnCancel.Top - (30));
            btnAdd.Location = new Point(PADDING, button1.Top - (25));
            btnDown.Location = new Point(ClientSize.Width - (PADDING + btnOk.Width), btnOk.Top - (30));
            btnUp.Location = new Point(ClientSize.Width - (PADDING + btnOk.Width), btnDown.Top - (25));
            // Both lists run from just below label1 to the top of btnUp.
            lst1.Height = lst2.Height = btnUp.Top - label1.Bottom;
            line.Width = ClientSize.Width;
            line.Location = new Point(0, btnCancel.Top - 5);
        }

        /// <summary>
        /// Useful to unlink the event listener when closing the page
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // A freshly built delegate removes the original one because delegates compare by
            // target and method.
            m_application.DeviceManager.ScreenSizeChanged -= new EventHandler(OnScreenSizeChanged);
            base.OnClosing (e);
        }

        /// <summary>
        /// Effectue le changement de police sur tous les objets de la forme
        /// </summary>
        private void SetControlFont()
        {
            for(int i = 0; i < Controls.Count; i++)
            {
                Controls[i].Font = Utility.GetThemeFontRegular();
            }
        }

        /// <summary>
        /// Chargement des colonnes masquées et affichées
        /// </summary>
        private void LoadColumns()
        {
            for(int i = 0; i < m_grid.TableStyles[0].GridColumnStyles.Count; i++)
            {
                DataGridColumnStyle d = m_grid.TableStyles[0].GridColumnStyles[i];
                // Width 0 means hidden. Header text is the only key later used by GetColumn, so
                // columns sharing a header text all resolve to the first match.
                if (d.Width == 0) lst1.Items.Add(d.HeaderText);
                else lst2.Items.Add(d.HeaderText);
            }
        }

        /// <summary>
        /// Reorder grid columns when user validate modification
        /// </summary>
        private void ReorderColumns()
        {
            // Collects the styles in their final order before the collection is cleared, since
            // clearing removes them from the grid.
            ArrayList stock = new ArrayList();
            for(int i = 0; i < lst2.Items.Count; i++)
            {
                DataGridColumnStyle d = this.GetColumn(lst2.Items[i].ToString());
                stock.Add(d);
                // A column brought back from hidden gets width 100; columns that were already
                // visible keep their width.
                if (d.Width == 0) d.Width = 100;
            }
            for(int i = 0; i < lst1.Items.Count; i++)
            {
                DataGridColumnStyle d = this.GetColumn(lst1.Items[i].ToString());
                stock.Add(d);
                d.Width = 0;
            }
            // Clearing and re-adding is how the new order is applied; displayed columns come first
            // and hidden ones last.
            m_grid.TableStyles[0].GridColumnStyles.Clear();
            for(int i = 0; i < stock.Count; i++)
            {
                m_grid.TableStyles[0].GridColumnStyles.Add((DataGridColumnStyle) stock[i]);
            }
        }

        /// <summary>
        /// Linear search of TableStyles[0] by HeaderText; returns the first match, or null when no
        /// header matches.
        /// </summary>
        private DataGridColumnStyle GetColumn(string name)
        {
            DataGridColumnStyle d = null;
            for(int i = 0; i < this.m_grid.TableStyles[0].GridColumnStyles.Count; i++)
            {
                if (m_grid.TableStyles[0].GridColumnStyles[i].HeaderText == name)
                {
                    d = m_grid.TableStyles[0].GridColumnStyles[i];
                    break;
                }
            }
            return d;
        }
        protected override void Dispose( bool disposing )
        {
            // The input panel is not in Controls, so it is disposed here explicitly.
            this.inputPanel1.Dispose();
            base.Dispose( disposing );
        }

        #region evenement
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // DoEvents lets the wait cursor paint before the column rebuild blocks the UI thread.
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            System.Windows.Forms.Application.DoEvents();
            this.ReorderColumns();
            Cursor.Current = System.Windows.Forms.Cursors.Default;
            System.Windows.Forms.Application.DoEvents();
            // Setting DialogResult on a modal form closes it and returns OK to the caller.
            this.DialogResult = DialogResult.OK;
        }

        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so the click does nothing.
            int index = lst1.SelectedIndex;
            if (index > -1)
            {
                // The moved column is appended at the end of the displayed list.
                lst2.Items.Add(lst1.Items[index]);
                lst1.Items.RemoveAt(index);
            }
        }

        private void btnRemove_Click(object sender, System.EventArgs e)
        {
            int index = lst2.SelectedIndex;
            if (index > -1)
            {
                lst1.Items.Add(lst2.Items[index]);
                lst2.Items.RemoveAt(index);
            }
        }

        private void btnUp_Click(object sender, System.EventArgs e)
        {
            int index = lst2.SelectedIndex;
            // Index 0 is already the top, so only items below it can move up.
            if (index > 0)
            {
                string s = lst2.Items[index].ToString();
                lst2.Items.RemoveAt(index);
                lst2.Items.Insert(index - 1, s);
                // Keeps the moved item selected, so repeated clicks keep moving the same column.
                lst2.SelectedIndex = index - 1;
            }
        }

        private void btnDown_Click(object sender, System.EventArgs e)
        {
            int index = lst2.SelectedIndex;
            // The last item cannot move further down; -1 means nothing is selected.
            if (index > -1 &&index < (lst2.Items.Count - 1))
            {
                string s = lst2.Items[index].ToString();
                lst2.Items.RemoveAt(index);
                lst2.Items.Insert(index + 1, s);
                lst2.SelectedIndex = index + 1;
            }
        }
        #endregion

        #region Designer Code
        /// <summary>
        /// Fixed layout for a 240-pixel-wide screen; EnsureControlLocation overrides these
        /// positions and sizes once the constructor runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lst1 = new System.Windows.Forms.ListBox();
            this.lst2 = new System.Windows.Forms.ListBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
            this.label1.Location = new System.Drawing.Point(0, 8);
            this.label1.Size = new System.Drawing.Size(112, 20);
            this.label1.Text = "Disponibles";
            this.label2.Location = new System.Drawing.Point(120, 8);
            this.label2.Size = new System.Drawing.Size(112, 20);
            this.label2.Text = "Affichées";
            this.lst1.Location = new System.Drawing.Point(2, 24);
            this.lst1.Size = new System.Drawing.Size(112, 106);
            this.lst2.Location = new System.Drawing.Point(120, 24);
            this.lst2.Size = new System.Drawing.Size(112, 106);
            this.btnAdd.Location = new System.Drawing.Point(8, 136);
            this.btnAdd.Size = new System.Drawing.Size(64, 20);
            this.btnAdd.Text = "Ajouter";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            this.button1.Location = new System.Drawing.Point(8, 160);
            this.button1.Size = new System.Drawing.Size(64, 20);
            this.button1.Text = "Enlever";
            this.button1.Click += new System.EventHandler(this.btnRemove_Click);
            this.btnUp.Location = new System.Drawing.Point(152, 136);
            this.btnUp.Size = new System.Drawing.Size(74, 20);
            this.btnUp.Text = "Monter";
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            this.btnDown.Location = new System.Drawing.Point(152, 160);
            this.btnDown.Size = new System.Drawing.Size(74, 20);
            this.btnDown.Text = "Descendre";
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            this.btnOk.Location = new System.Drawing.Point(152, 192);
            this.btnOk.Size = new System.Drawing.Size(74, 20);
            this.btnOk.Text = "Enregistrer";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            this.btnCancel.Location = new System.Drawing.Point(8, 192);
            this.btnCancel.Size = new System.Drawing.Size(64, 20);
            this.btnCancel.Text = "Annuler";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lst2);
            this.Controls.Add(this.lst1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Text = "Gestion des colonnes";
        }
        #endregion
        #region resize event handler
        /// <summary>
        /// Shared by Resize and the device ScreenSizeChanged event.
        /// </summary>
        private void OnScreenSizeChanged(object sender, EventArgs e)
        {
            EnsureControlLocation();
        }
        #endregion

    }
}
