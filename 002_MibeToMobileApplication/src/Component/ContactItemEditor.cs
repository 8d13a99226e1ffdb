/*
 * Shows the contacts of one cellar collection in a drop-down and lets the user create, modify and
 * delete the selected contact through nine text fields. The constructor builds all child controls
 * once, and each resize lays them out again from the panel's current size. A vertical scroll bar
 * moves the inner field panel inside a clipping panel. Setting Type reloads the drop-down for that
 * type, and each selection change copies the chosen contact into the fields through BindToUI. The
 * Create, Modify and Delete buttons check the name, write the fields back into a contact, queue it
 * for sync, save or delete it, and then reload the list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application.Component
{
	/// <summary>
	/// Composant d'édition d'item de type contact.
	/// </summary>
	public class ContactItemEditor : Panel
	{
		#region Private member's*/

		/// <summary>
		/// X offset of every text box inside the field panel. Labels are 70 pixels wide at X 0,
		/// which leaves a 5-pixel gap. EnsureControlsLocation subtracts 80 (this offset plus 5)
		/// from the panel width to size the boxes.
		/// </summary>
		private const int LEFT_TEXTBOX = 75;

		/// <summary>
		/// Source of the contact collections, of new items and of the Linked flag that decides
		/// whether deletion is offered. It is never null after construction.
		/// </summary>
		private Cellar			m_cellar		= null;
		private ComboBox		m_items			= null;
		/// <summary>
		/// m_container is the fixed viewport. m_containerCenter holds the labels and text boxes at
		/// their full height and is moved up inside it by the scroll bar, so rows beyond the
		/// viewport are clipped.
		/// </summary>
		private Panel			m_container		= null;
		private Panel			m_containerCenter= null;
		private Button			m_new			= null;
		private Button			m_update		= null;
		private Button			m_delete		= null;
		private TextBox			m_name			= null;
		private TextBox			m_address1		= null;
		private TextBox			m_address2		= null;
		private TextBox			m_zipCode		= null;
		private TextBox			m_city			= null;
		private TextBox			m_phone			= null;
		private TextBox			m_fax			= null;
		private TextBox			m_web			= null;
		private TextBox			m_email			= null;
		/// <summary>
		/// Its Value is the number of pixels the field panel is shifted upward, and one SmallChange
		/// of 25 equals one field row.
		/// </summary>
		private VScrollBar		m_scroll		= null;
		//
		private ObjectType		m_type			= ObjectType.Storage;

		#endregion

		#region Constructor*/

		/// <summary>
		/// Constructeur
		/// </summary>
		/// <param name="cellar">Cellier contenant l'item à éditer.</param>
		internal ContactItemEditor( Cellar cellar )
		{
			// Exist, FillList and BindToUI all dereference m_cellar, so a null cellar is rejected
			// here rather than on first use.
			if( cellar == null )
				throw( new System.ArgumentNullException("cellar") );
			//
            m_cellar = cellar;
			//
			CreateChildsControl();
		}

		#endregion

        #region Private method*/

		/// <summary>
		/// Créer les controles enfants habituels.
		/// </summary>
		private void CreateChildsControl()
		{
			int topLocation;
			//
			m_items = new ComboBox();
			m_items.Location = new Point(5, 0);
			// Width 50 is provisional; EnsureControlsLocation widens the drop-down to the panel
			// width minus 10 on every resize.
			m_items.Size = new Size(50, 20);
			m_items.Font = Utility.GetThemeFontRegular();
			// DropDownList forbids typed text, so the selection is always one of the loaded items
			// or none (-1).
			m_items.DropDownStyle = ComboBoxStyle.DropDownList;
			// Stays attached for the control's whole life. FillList detaches it only when asked,
			// and every call in this class passes false.
			m_items.SelectedIndexChanged += new EventHandler(m_items_SelectedIndexChanged);
			//
			m_container = new Panel();
			m_container.Location = new Point(5, m_items.Bottom+10);
			// Provisional size; EnsureControlsLocation sets the real width and height.
			m_container.Size = new Size(50,50);
			//
			m_containerCenter = new Panel();
			m_containerCenter.Location = new Point(0, 0);
			m_containerCenter.Size = new Size(50,50);
			//
			topLocation = 0;
			//
			Label label1 = new Label();
			label1.Text = "Nom";
			label1.Size = new Size(70, 16);
			// Each row is 25 pixels high: a label at X 0 and a text box at LEFT_TEXTBOX share the
			// same topLocation, and then topLocation grows by 25.
			label1.Location = new Point(0, topLocation);
			label1.Font = Utility.GetThemeFontRegular();
			//
			m_name = new TextBox();
			m_name.Location = new Point(LEFT_TEXTBOX, topLocation);
			m_name.Font = Utility.GetThemeFontRegular();
			m_name.Size = new Size(140, 20);
			//
			m_containerCenter.Controls.Add( label1 );
			m_containerCenter.Controls.Add( m_name );
			//
			topLocation += 25;
			//
			Label label2 = new Label();
			label2.Text = "Adresse";
			label2.Size = new Size(70, 16);
			label2.Location = new Point(0, topLocation);
			label2.Font = Utility.GetThemeFontRegular();
			//
			m_address1 = new TextBox();
			m_address1.Location = new Point(LEFT_TEXTBOX, topLocation);
			m_address1.Font = Utility.GetThemeFontRegular();
			m_address1.Size = new Size(140, 20);
			//
			m_containerCenter.Controls.Add( label2 );
			m_containerCenter.Controls.Add( m_address1 );
			//
			topLocation += 25;
			//
			m_address2 = new TextBox();
			m_address2.Location = new Point(LEFT_TEXTBOX, topLocation);
			m_address2.Font = Utility.GetThemeFontRegular();
			m_address2.Size = new Size(140, 20);
			m_containerCenter.Controls.Add( m_address2 );
			//
			topLocation += 25;
			//
			Label label3 = new Label();
			label3.Text = "Ville";
			label3.Size = new Size(70, 16);
			label3.Location = new Point(0, topLocation);
			label3.Font = Utility.GetThemeFontRegular();
			//
			m_city = new TextBox();
			m_city.Location = new Point(LEFT_TEXTBOX, topLocation);
			m_city.Font = Utility.GetThemeFontRegular();
			m_city.Size = new Size(140, 20);
			//
			m_containerCenter.Controls.Add( label3 );
			m_containerCenter.Controls.Add( m_city );
			//
			topLocation += 25;
			//
			Label label4 = new Label();
			label4.Text = "Code Postal";
			label4.Size = new Size(70, 16);
			label4.Location = new Point(0, topLocation);
			label4.Font = Utility.GetThemeFontRegular();
			//
			m_zipCode = new TextBox();
			m_zipCode.Location = new Point(LEFT_TEXTBOX, topLocation);
			m_zipCode.Font = Utility.GetThemeFontRegular();
			m_zipCode.Size = new Size(140, 20);
			//
			m_containerCenter.Controls.Add( label4 );
			m_containerCenter.Controls.Add( m_zipCode );
			//
			topLocation += 25;
			//
			Label label5 = new Label();
			label5.Text = "Téléphone";
			label5.Size = new Size(70, 16);
			label5.Location = new Point(0, topLocation);
			label5.Font = Utility.GetThemeFontRegular();
			//
			m_phone = new TextBox();
			m_phone.Location = new Point(LEFT_TEXTBOX, topLocation);
			m_phone.Font = Utility.GetThemeFontRegular();
			m_phone.Size = new Size(140, 20);
			//
			m_containerCenter.Controls.Add( label5 );
			m_containerCenter.Controls.Add( m_phone );
			//
			topLocation += 25;
			//
			Label label6 = new Label();
			label6.Text = "Fax.";
			label6.Size = new Size(70, 16);
			label6.Location = new Point(0, topLocation);
			label6.Font = Utility.GetThemeFontRegular();
			//
			m_fax = new TextBox();
			m_fax.Location = new Point(LEFT_TEXTBOX, topLocation);
			m_fax.Font = Utility.GetThemeFontRegular();
			m_fax.Size = new Size(140, 20);
			//
			m_containerCenter.Controls.Add( label6 );
			m_containerCenter.Controls.Add( m_fax );
			//
			topLocation += 25;
			//
			Label label7 = new Label();
			label7.Text = "Web";
			label7.Size = new Size(70, 16);
			label7.Location = new Point(0, topLocation);
			label7.Font = Utility.GetThemeFontRegular();
			//
			m_web = new TextBox();
			m_web.Location = new Point(LEFT_TEXTBOX, topLocation);
			m_web.Font = Utility.GetThemeFontRegular();
			m_web.Size = new Size(140, 20);
			//
			m_containerCenter.Controls.Add( label7 );
			m_containerCenter.Controls.Add( m_web );
			//
			topLocation += 25;
			//
			Label label8 = new Label();
			label8.Text = "Email";
			label8.Size = new Size(70, 16);
			label8.Location = new Point(0, topLocation);
			label8.Font = Utility.GetThemeFontRegular();
			//
			m_email = new TextBox();
			m_email.Location = new Point(LEFT_TEXTBOX, topLocation);
			m_email.Font = Utility.GetThemeFontRegular();
			m_email.Size = new Size(140, 20);
			//
			m_containerCenter.Controls.Add( label8 );
			m_containerCenter.Controls.Add( m_email );
			//
			topLocation += 25;
			//
			m_containerCenter.Height = topLocation;
			//
			m_scroll = new VScrollBar();
			// Placeholder height; EnsureControlsLocation sets the real height and Maximum once the
			// panel is resized.
			m_scroll.Height = 30;
			m_scroll.Minimum = 0;
			m_scroll.SmallChange = 25;
			m_scroll.ValueChanged += new EventHandler(m_scroll_ValueChanged);
			//
			m_new = new Button();
			m_new.Text = "Créer";
			m_new.Font = Utility.GetThemeFontRegular();
			// All three buttons are 70 wide. EnsureControlsLocation places them 80 pixels apart,
			// which leaves 10 pixels between them.
			m_new.Width = 70;
			//
			m_update = new Button();
			m_update.Text = "Modifier";
			m_update.Font = Utility.GetThemeFontRegular();
			m_update.Width = 70;
			//
			m_delete = new Button();
			m_delete.Text = "Supprimer";
			m_delete.Font = Utility.GetThemeFontRegular();
			m_delete.Width = 70;
			//
			m_new.Click += new EventHandler (m_new_Click );
			m_update.Click += new EventHandler (m_update_Click );
			m_delete.Click += new EventHandler (m_delete_Click );
			//
			Controls.Add( m_container );
				// The field panel is a child of the viewport panel, not of this control, so
				// changing its Top scrolls it within the viewport's clipped area.
				m_container.Controls.Add( m_containerCenter );
			Controls.Add( m_scroll );
			Controls.Add( m_items );
			Controls.Add( m_new );
			Controls.Add( m_update );
			Controls.Add( m_delete );
		}

		/// <summary>
		/// Assure l'ordonnancement parfait des contrôles dans le dialog.
		/// </summary>
		private void EnsureControlsLocation()
		{
			// Everything here is computed from the current Width and Height, which is why OnResize
			// calls it each time the size changes.
			m_items.Width = Width - 10;
			//
			m_new.Location = new Point(5, Height - 30);
			m_update.Location = new Point(85, Height - 30);
			m_delete.Location = new Point(165, Height - 30);
			//
			m_container.Width = Width - m_scroll.Width - 6;
			// The viewport ends 30 pixels above the top of the buttons, so its height is Height
			// minus 60; a panel 200 high gives 140.
			m_container.Height = m_new.Location.Y - 30;
			//
			m_containerCenter.Width = m_container.Width;
			//
			m_scroll.Location = new Point(Width-m_scroll.Width, m_items.Bottom+10);
			m_scroll.Height = m_container.Height-2;
			// The scroll range is the hidden part of the field panel plus one row. With the field
			// panel 225 high and the viewport 140, Maximum is 225 - 140 + 25 = 110.
			m_scroll.Maximum = m_containerCenter.Height - m_container.Height + 25;
			//
			int width = m_containerCenter.Width-80;
			//
			Utility.SetControlWidth( m_name, width );
			Utility.SetControlWidth( m_address1, width );
			Utility.SetControlWidth( m_address2, width );
			Utility.SetControlWidth( m_city, width );
			Utility.SetControlWidth( m_zipCode, width );
			Utility.SetControlWidth( m_email, width );
			Utility.SetControlWidth( m_web, width );
			Utility.SetControlWidth( m_fax, width );
			Utility.SetControlWidth( m_phone, width );
		}

		/// <summary>
		/// resize
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			//
			EnsureControlsLocation();
		}

		/// <summary>
		/// Retourne une valeur indiquant si l'entrée existe déjà avec le même nom.
		/// </summary>
		/// <returns>Retourne true si l'entrée existe déjà.</returns>
		private bool Exist()
		{
			// The comparison ignores case and surrounding spaces, so " Shop " matches "shop". Only
			// ProcessCreate calls this check.
			string name = m_name.Text.Trim().ToLower();
			// Reads the cellar's collection for the current type. Each entry is cast to Contact,
			// so an entry of another type would throw InvalidCastException.
			ObjectCollection coll = m_cellar.GetCollection( (ushort)m_type );
			for( int i=0; i<coll.Count; i++ )
			{
				Contact item = (Contact) coll[i];
				if( item.Name.Trim().ToLower() == name )
					return true;
			}
			//
			return false;
		}

		#endregion

		#region Public properties*/

		/// <summary>
		/// Obtient ou définit le type de l'item.
		/// </summary>
		public ObjectType Type
		{
			get{ return m_type; }
			set
			{
				// Assigning the current type does nothing, so the list is not reloaded needlessly.
				if( m_type != value )
				{
					SetCursor( true );
					//
					m_type = value;
					// Passing false keeps the selection handler attached, so selecting index 0
					// just below fires BindToUI and fills the fields.
					FillList( false );
					//
					if( m_items.SelectedIndex == -1 
						&& m_items.Items.Count > 0 )
						m_items.SelectedIndex = 0;
					//
					if( m_items.SelectedIndex == -1 )
					{
						m_update.Enabled = false;
						m_delete.Enabled = false;
						ClearControl();
					}
					//
					SetCursor( false );
				}
			}
		}

		/// <summary>
		/// Efface les zones liés aux produits.
		/// </summary>
		private void ClearControl()
		{
			// Every TextBox in the field panel is found by its type, so a new field row is cleared
			// without changing this method; labels are skipped.
			for( int i=0; i<m_containerCenter.Controls.Count; i++ )
				if( m_containerCenter.Controls[i] is TextBox )
					((TextBox) m_containerCenter.Controls[i]).Text = string.Empty;
		}

		/// <summary>
		/// Rempli la liste des items.
		/// </summary>
		private void FillList( bool manageEvents )
		{
			// When true, the handler is detached during the refill, so selection changes made by
			// PushBaseItems do not rebind the fields.
			if( manageEvents )
				m_items.SelectedIndexChanged -= new EventHandler (m_items_SelectedIndexChanged );
			//
			Utility.PushBaseItems( m_cellar, 
				m_items, m_type, null );
			//
			if( manageEvents )
				m_items.SelectedIndexChanged += new EventHandler (m_items_SelectedIndexChanged );
		}

		/// <summary>
		/// SelectedIndexChanged
		/// </summary>
		private void m_items_SelectedIndexChanged(object sender, EventArgs e)
		{
			BindToUI();
		}

		/// <summary>
		/// Retourne l'item sélectionnée.
		/// </summary>
		private Contact Selected
		{
			get
			{
				if( m_items.SelectedIndex == -1 )
					return null;
				//
				return (Contact) m_items.Items[m_items.SelectedIndex];
			}
		}

		/// <summary>
		/// Met à jour l'interface avec l'item sélectionnée.
		/// </summary>
		private void BindToUI()
		{
			Contact item = Selected;
			//
			if( item != null )
			{
				m_name.Text = item.Name;
				m_address1.Text = item.Address1;
				m_address2.Text = item.Address2;
				m_city.Text = item.City;
				m_zipCode.Text = item.ZipCode;
				m_fax.Text = item.Fax;
				m_phone.Text = item.Phone;
				m_email.Text = item.Email;
				m_web.Text = item.Web;
				//
				m_delete.Enabled = ! m_cellar.Linked;
				m_update.Enabled = true;
			}
			else
			{
				// With no selection the fields are emptied and both Modify and Delete are
				// disabled.
				ClearControl();
				m_delete.Enabled = false;
				m_update.Enabled = false;
			}
		}

		/// <summary>
		/// Retourne une valeur indiquant si le nom est correcte.
		/// </summary>
		/// <returns>Retourne true si le nom est correcte.</returns>
		private bool IsValidName()
		{
			// Trimming means a name made only of spaces is refused like an empty one. The name
			// stored later keeps its spaces, because FillContact copies Text unchanged.
			string name = m_name.Text.Trim();
			//
			if( name == string.Empty )
			{
				MessageBox.Show("Le nom est obligatoire", "MibeTo",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return false;
			}
			//
			return true;
		}

		/// <summary>
		/// New
		/// </summary>
		private void m_new_Click(object sender, EventArgs e)
		{
			// SetCursor pumps messages, so the wait cursor appears before the create work and its
			// message boxes.
			SetCursor( true );
			//
			ProcessCreate();
			//
			SetCursor( false );
		}

		/// <summary>
		/// Processus de création.
		/// </summary>
		private void ProcessCreate()
		{
			if( IsValidName() )
			{
				// Duplicate names are refused here, on creation; ProcessUpdate does not call
				// Exist.
				if( Exist() )
				{
					Utility.ShowWarningMessage("L'élément indiqué est déjà présent.");
					return;
				}
				//
				Contact item = (Contact) m_cellar.CreateItem( m_type );
				FillContact( item );
				//
				item.SendToSyncQueue();
				item.Save();
				//
				FillList( false );
				// After the reload, the new item is found by reference and selected, which fires
				// BindToUI with its stored values.
				SelectItem( item );
				//
				Utility.ShowInformationMessage("Elément crée.");
			}
		}

		/// <summary>
		/// Sélectionne l'item indiqué.
		/// </summary>
		/// <param name="item">Item à sélectionné.</param>
		private void SelectItem(Contact item)
		{
			// Matches by reference, not by name. If the item is not in the reloaded list, the
			// selection stays as FillList left it.
			for( int i=0; i<m_items.Items.Count; i++ )
				if( m_items.Items[i] == item )
				{
					m_items.SelectedIndex = i;
					break;
				}
		}

		/// <summary>
		/// Update
		/// </summary>
		private void m_update_Click(object sender, EventArgs e)
		{
			SetCursor( true );

			ProcessUpdate();
			//
			SetCursor( false );
		}

		/// <summary>
		/// Processus de mise à jour.
		/// </summary>
		private void ProcessUpdate()
		{
			// FillContact is called on this item without a null check, so this path depends on
			// Modify being disabled while nothing is selected.
			Contact item = Selected;
			//
			if( IsValidName() )
			{
				FillContact( item );
				//
				item.SendToSyncQueue();
				item.Save();
				//
				FillList( false );
				SelectItem( item );
				//
				Utility.ShowInformationMessage("Elément modifié.");
			}
		}

		/// <summary>
		/// Delete
		/// </summary>
		private void m_delete_Click(object sender, EventArgs e)
		{
			SetCursor( true );
			//
			ProcessDelete();
			//
			SetCursor( false );
		}

		/// <summary>
		/// Rempli les données textes dans le contact spécifié.
		/// </summary>
		/// <param name="ct">Contact à remplir avec les information des champs texte.</param>
		private void FillContact(Contact ct)
		{
			// Values are copied as typed, without trimming.
			ct.Name = m_name.Text;
			ct.Address1 = m_address1.Text;
			ct.Address2 = m_address2.Text;
			ct.City = m_city.Text;
			ct.ZipCode = m_zipCode.Text;
			ct.Fax = m_fax.Text;
			ct.Phone = m_phone.Text;
			ct.Email = m_email.Text;
			ct.Web = m_web.Text;
		}

		/// <summary>
		/// Processus de suppression.
		/// </summary>
		private void ProcessDelete()
		{
			Contact item = Selected;
			//
			if( item != null )
			{
				// Nothing is deleted unless the user answers Yes; Button1 (Yes) is the default.
				if( MessageBox.Show("Supprimer l'élément ?", "MibeTo",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes )
				{
					item.Delete();
					FillList( false );
					//
					if( m_items.SelectedIndex == -1 )
					{
						m_update.Enabled = false;
						m_delete.Enabled = false;
					}
					//
					ClearControl();
				}
			}
		}

		/// <summary>
		/// Modifie le curseur.
		/// </summary>
		/// <param name="value">Activer le curseur d'attente.</param>
		private void SetCursor(bool value)
		{
			// The DoEvents call below lets the cursor change appear before the caller's blocking
			// work begins.
			if( value )
				System.Windows.Forms.Cursor.Current =
					Cursors.WaitCursor;
			else
				System.Windows.Forms.Cursor.Current =
					Cursors.Default;
			//
			System.Windows.Forms.Application.DoEvents();
		}

		#endregion

		#region Private event handler's*/

		private void m_scroll_ValueChanged(object sender, EventArgs e)
		{
			// A negative Top shifts the field panel up by Value pixels inside the viewport; a
			// Value of 50 hides the first two rows.
			m_containerCenter.Top = -m_scroll.Value;
		}

		#endregion
	}
}
