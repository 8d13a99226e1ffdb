/*
 * Panel for creating, renaming and deleting the named items of one object type in a cellar.
 * Setting Type fills the combo box through Utility.PushBaseItems and selects the first entry when
 * nothing is selected. Each selection change runs BindToUI, which copies the item's name into the
 * text box and enables Modifier, and Supprimer only when the cellar is not linked. Create and
 * update validate the name, set it, queue the item for sync, save it, then reload the list and
 * reselect the item. Delete asks for confirmation first.
 */
#region Using
using System;
using MibeTo.Mobile.Framework;
using Microsoft.WindowsCE.Forms;
using System.Windows.Forms;
using System.Drawing;
#endregion

namespace MibeTo.Mobile.Application.Component
{
	public class BaseItemEditor : Panel
	{
		#region Components

		private Cellar m_cellar = null;
		private ComboBox m_items = null;
		private TextBox m_text = null;
		private Button m_new = null;
		private Button m_update = null;
		private Button m_delete = null;
		/// <summary>
		/// Starts as NONE, so the first assignment of any other type to Type triggers a list load.
		/// </summary>
		private ObjectType m_type = ObjectType.NONE;

		#endregion
	
		/// <summary>
		/// Throws ArgumentNullException for a null cellar; the cellar must be stored before
		/// CreateChildsControl, which reads Linked.
		/// </summary>
		internal BaseItemEditor(Cellar cellar)
		{

            if (cellar == null)
            {
                throw new ArgumentNullException("cellar");
            }

			this.m_cellar = cellar;

			this.CreateChildsControl();
		}

		
		#region CreateChildsControl()

		/// <summary>
		/// Stacks the combo box, text box and button row with 10-pixel gaps; the three 70-wide
		/// buttons sit at x = 5, 85 and 165, leaving 10 pixels between them.
		/// </summary>
		private void CreateChildsControl()
		{

			m_items = new ComboBox();
			m_items.Location = new Point(5,0);
			m_items.Size = new Size(50, 20);
			m_items.Font = Utility.GetThemeFontRegular();
			m_items.DropDownStyle = ComboBoxStyle.DropDownList;
			m_items.SelectedIndexChanged += new EventHandler(m_items_SelectedIndexChanged);

			m_text = new TextBox();
			m_text.Font = Utility.GetThemeFontRegular();
			m_text.Location = new Point(5, m_items.Bottom + 10);
			m_text.Size = new Size(50,20);

			m_new = new Button();
			m_new.Text = "Créer";
			m_new.Font = Utility.GetThemeFontRegular();
			m_new.Width = 70;
			m_new.Location = new Point(5, m_text.Bottom + 10);

			m_update = new Button();
			m_update.Text = "Modifier";
			m_update.Font = Utility.GetThemeFontRegular();
			m_update.Width = 70;
			m_update.Location = new Point(85, m_text.Bottom + 10);

			m_delete =  new Button();
			m_delete.Text = "Supprimer";
			m_delete.Font = Utility.GetThemeFontRegular();
			m_delete.Width = 70;
			m_delete.Location = new Point(165, m_text.Bottom + 10);

			// Delete starts disabled in linked mode; BindToUI recomputes it from Linked on every
			// selection change.
			if (m_cellar.Linked)
			{
				m_delete.Enabled = false;
			}
			
			m_new.Click += new EventHandler(m_new_Click);
			m_update.Click += new EventHandler(m_update_Click);
			m_delete.Click += new EventHandler(m_delete_Click);

			this.Controls.Add(m_items);
			this.Controls.Add(m_text);
			this.Controls.Add(m_new);
			this.Controls.Add(m_update);
			this.Controls.Add(m_delete);

			Label noteDeleteLinked = new Label();
			noteDeleteLinked.Text = "Note : la suppression n'est pas autorisée en mode Lié";
			noteDeleteLinked.Font = Utility.GetThemeFontRegular();
			noteDeleteLinked.Location = new Point(5, m_delete.Bottom + 10);
			noteDeleteLinked.Size = new Size(200,32);
			this.Controls.Add(noteDeleteLinked);

		}
		#endregion

		#region EnsureControlsLocation()
		/// <summary>
		/// Stretches the combo and text box to the panel width less a 5-pixel margin on each side;
		/// a 240-wide panel gives 230-wide fields at x = 5.
		/// </summary>
		private void EnsureControlsLocation()
		{
			m_items.Width = this.Width - 10;
			m_text.Width = this.Width - 10;
		}
		#endregion
		#region OnResize()
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			this.EnsureControlsLocation();
		}
		#endregion
		
		#region Properties

		#region Type
		public ObjectType Type
		{
			get { return m_type; }
			set
			{
				// Only a real change of type reloads, so assigning the same type keeps the current
				// selection and text.
				if (m_type != value)
				{
					this.SetCursor(true);

					m_type = value;

					// FillList(false) leaves the SelectedIndexChanged handler attached, so
					// selecting index 0 below runs BindToUI.
					this.FillList(false);

					if (m_items.SelectedIndex == -1 && m_items.Items.Count > 0)
					{
						m_items.SelectedIndex = 0;
					}

					// With an empty list there is nothing to select, so the text is cleared and
					// update and delete are disabled directly.
					if (m_items.SelectedIndex == -1)
					{
						m_update.Enabled = false;
						m_delete.Enabled = false;

						m_text.Text = String.Empty;

					}

					this.SetCursor(false);

				}
			}
		}
		#endregion
		#endregion


		/// <summary>
		/// Compares the trimmed, lower-cased text with each trimmed, lower-cased name in the
		/// cellar's collection for m_type, so "Rouge " and "rouge" match; an empty collection
		/// returns false.
		/// </summary>
		private bool Exist()
		{
			
			string name = m_text.Text.Trim().ToLower();
			ObjectCollection col = m_cellar.GetCollection((ushort)m_type);

			for (int i=0; i < col.Count; i++)
			{
				BaseItem item = (BaseItem)col[i];

				if (item.Name.Trim().ToLower() == name)
				{
					return true;
				}
			}

			return false;


		}

		#region FillList()
		/// <summary>
		/// When manageEvents is true the handler is detached during the reload so filling does not
		/// run BindToUI; every call here passes false.
		/// </summary>
		private void FillList(bool manageEvents)
		{

			if (manageEvents)
			{
				m_items.SelectedIndexChanged -= new EventHandler(m_items_SelectedIndexChanged);
			}

			Utility.PushBaseItems(m_cellar, m_items, m_type, null);

			if (manageEvents)
			{
				m_items.SelectedIndexChanged += new EventHandler(m_items_SelectedIndexChanged);
			}

		}
		#endregion
		#region m_items_SelectedIndexChanged()
		private void m_items_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.BindToUI();
		}
		#endregion
		#region Selected
		/// <summary>
		/// Returns the combo entry at SelectedIndex cast to BaseItem, or null when nothing is
		/// selected.
		/// </summary>
		private BaseItem Selected
		{
			get
			{
				if (m_items.SelectedIndex == -1)
				{
					return null;
				}
				else
				{
					return (BaseItem)m_items.Items[m_items.SelectedIndex];
				}
			}
		}
		#endregion




		#region BindToUI()
		private void BindToUI()
		{
			BaseItem item = this.Selected;

			if (item != null)
			{
				m_text.Text = item.Name.Trim();
				// Delete stays disabled for linked cellars even when an item is selected.
				m_delete.Enabled = !m_cellar.Linked;
				m_update.Enabled = true;
			}
			else
			{
				m_text.Text = String.Empty;
				m_delete.Enabled = false;
				m_update.Enabled = false;
			}


		}
		#endregion

		#region IsValidName()
		/// <summary>
		/// Rejects an empty or whitespace-only name with a warning box; duplicate names are checked
		/// separately, only by ProcessCreate through Exist.
		/// </summary>
		private bool IsValidName()
		{
			if (m_text.Text.Trim() == String.Empty)
			{
				MessageBox.Show("Le nom est obligatoire", "MibeTo", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return false;
			}
			return true;

		}
		#endregion

		#region m_new_Click()
		private void m_new_Click(object sender, EventArgs e)
		{
			this.SetCursor(true);
			this.ProcessCreate();
			this.SetCursor(false);
		}
		#endregion
		#region ProcessCreate()
		private void ProcessCreate()
		{
			if (IsValidName())
			{
				if (this.Exist())
				{
					Utility.ShowWarningMessage("L'élément indiqué est déjà présent.");
					return;
				}

				BaseItem item = (BaseItem)m_cellar.CreateItem(m_type);

				item.Name = m_text.Text.Trim();

				// The item is queued for sync before Save, then the list is reloaded so the new
				// item appears and can be selected.
				item.SendToSyncQueue();

				item.Save();

				this.FillList(false);

				this.SelectItem(item);

				Utility.ShowInformationMessage("Elément crée.");
			}
		}
		#endregion
		#region SelectItem()
		/// <summary>
		/// Matches by reference, so the item is found only if the reloaded list holds the same
		/// instance; with no match the selection is left unchanged.
		/// </summary>
		private void SelectItem(BaseItem item)
		{
			for (int i=0; i < m_items.Items.Count; i++)
			{
				if (m_items.Items[i] == item)
				{
					m_items.SelectedIndex = i;
					break;
				}
			}
		}
		#endregion

		#region m_update_Click()
		private void m_update_Click(object sender, EventArgs e)
		{
			this.SetCursor(true);
			this.ProcessUpdate();
			this.SetCursor(false);
		}
		#endregion
		#region SetCursor()
		/// <summary>
		/// DoEvents lets the cursor change show before and after the synchronous work that the
		/// click handlers wrap.
		/// </summary>
		private void SetCursor(bool value)
		{
			if (value)
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			}
			else
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}

			System.Windows.Forms.Application.DoEvents();
		}
		#endregion

		#region ProcessUpdate()
		private void ProcessUpdate()
		{
			BaseItem item = this.Selected;

			// Unlike create, update does not call Exist, so renaming to a name already in use is
			// accepted.
			if (IsValidName())
			{
				item.Name = m_text.Text.Trim();
				item.SendToSyncQueue();
				item.Save();
				
				this.FillList(false);
				this.SelectItem(item);

				Utility.ShowInformationMessage("Elément modifié.");
			}
		}
		#endregion
		#region m_delete_Click()
		private void m_delete_Click(object sender, EventArgs e)
		{
			this.SetCursor(true);
			this.ProcessDelete();
			this.SetCursor(false);
		}
		#endregion
		#region ProcessDelete()
		private void ProcessDelete()
		{
			BaseItem item = this.Selected;

			if (item != null)
			{
				if (MessageBox.Show("Supprimer l'élément ?", 
					"MibeTo", 
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question,
					MessageBoxDefaultButton.Button1) == DialogResult.Yes)
				{
					item.Delete();
					this.FillList(false);

					if (m_items.SelectedIndex == -1)
					{
						m_update.Enabled = false;
						m_delete.Enabled = false;
					}

					// Cleared after the reload, replacing any name BindToUI may have shown for a
					// new selection.
					m_text.Text = String.Empty;
				}
			}
		}
		#endregion
	}
}
