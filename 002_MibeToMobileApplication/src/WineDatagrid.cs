/*
 * Data grid that sorts its bound table when a column header is clicked, and raises
 * BaseObjectSelect with a null object when a row header is clicked. A header click toggles the
 * DataView sort between ascending and descending on that column, then ends any open edit and
 * redraws.
 */
namespace MibeTo.Mobile.Application
{
	public class WineDatagrid : System.Windows.Forms.DataGrid
	{
        private const string END_LINE = "\n";
        private const string QUOTE = "\"";
        private const string SEPARATOR = ";";
        private const int WM_KEYDOWN = 0x100;

        public event BaseObjectEventHandler BaseObjectSelect;

        public bool m_isRowFullSelect = false;

		internal WineDatagrid()
		{
			// Le tri est fait par OnMouseDown, comme sur le terminal
			this.AllowSorting = false;
		}

        protected virtual void OnBaseObjectSelect(BaseObjectEventArgs e)
        {
            if (BaseObjectSelect != null)
            {
                this.BaseObjectSelect(this, e);
            }
        }

		public void UserInit()
		{
			this.LoadGridStyle();
		}

		private void LoadGridStyle()
		{
        }

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown(e);

            System.Windows.Forms.DataGrid.HitTestInfo h = this.HitTest(e.X, e.Y);
            if (h.Type == System.Windows.Forms.DataGrid.HitTestType.RowHeader)
            {
                this.OnBaseObjectSelect(new BaseObjectEventArgs(null));
            }
            else if (h.Type == System.Windows.Forms.DataGrid.HitTestType.ColumnHeader)
            {
                // DataSource must be a DataTable, because the cast throws otherwise. Sorting goes
                // through the table's DefaultView.
                System.Data.DataTable table = (System.Data.DataTable)this.DataSource;
                System.Data.DataView viewer = table.DefaultView;

                string columnName = this.GetColumnName(h.Column);
                // Only an exact match counts. A Sort of "Year" becomes "Year DESC", and "Year
                // DESC" then differs from "Year", so the next click returns to ascending.
                if (viewer.Sort == columnName)
                {
                    viewer.Sort = columnName + " DESC";
                }
                else
                {
                    viewer.Sort = columnName;
                }
                // Ni l'éditeur que Mono a ouvert sur l'ancienne ligne, ni l'ancien dessin : la liste se montre dans le nouvel ordre
                this.EndEdit(TableStyles[0].GridColumnStyles[this.CurrentCell.ColumnNumber], this.CurrentRowIndex, true);
                this.Refresh();
            }
        }

        /// <summary>
        /// Reads the first table style, so the header index maps to a column name only when
        /// TableStyles[0] exists and its columns follow the grid's order.
        /// </summary>
        private string GetColumnName(int index)
        {
            return TableStyles[0].GridColumnStyles[index].MappingName;

        }
	}
}
