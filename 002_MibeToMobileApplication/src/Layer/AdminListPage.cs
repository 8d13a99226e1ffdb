/*
 * Administration form for editing items by object type. A combo picks the type, and a container
 * panel shows one of two editors: the contact editor for Provider and Owner, and the base editor
 * for all other types. Both editors are built up front against the active cellar, start hidden and
 * are switched by SetActiveControl. Layout is recomputed when the screen size changes, when the
 * form resizes and when the input panel opens or closes; the contact editor then loses the input
 * panel's height.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MibeTo.Mobile.Application.Layer
{
	internal class AdminListPage : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu dummyMenu;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;

		private IApplication m_application = null;
		private Label title = null;
		private Panel container = null;
		private Component.ObjectTypeComboBox otCombo = null;
		private Component.ContactItemEditor m_contactEditor = null;
		private Component.BaseItemEditor m_baseEditor = null;

		
		public AdminListPage(IApplication application)
		{
			// CreateControls must run before EnsureControlLocation, which dereferences the
			// container, the combo and both editors.
			InitializeComponent();
			m_application = application;
			m_application.DeviceManager.ScreenSizeChanged += new EventHandler(OnScreenSizeChanged);
			CreateControls();
			EnsureControlLocation();
			this.Resize += new EventHandler(OnScreenSizeChanged);
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			m_application.DeviceManager.ScreenSizeChanged -= new EventHandler(OnScreenSizeChanged);
		
			base.OnClosing (e);
		}

		private void CreateControls()
		{
			title = new Label();
			title.Font = Utility.GetThemeFontRegular();
			title.Location = new Point(5, 13);
			title.Text = "Selectionner";
			title.Size = new Size(85, 16);
			
			otCombo = new Component.ObjectTypeComboBox();
			otCombo.Location = new Point(90, 10);
			otCombo.Width = this.Width - 110;
			otCombo.Font = Utility.GetThemeFontRegular();
			otCombo.SelectedIndexChanged += new EventHandler(otCombo_SelectedIndexChanged);

			container = new Panel();
			container.Location = new Point(0, otCombo.Bottom + 1);
			// These initial sizes come from Width and Height and are replaced by
			// EnsureControlLocation, which uses ClientSize.
			container.Size = new Size(this.Width, this.Height - 50);

			this.Controls.Add(title);
			this.Controls.Add(otCombo);
			this.Controls.Add(container);
			

			// BASE EDITOR
			m_baseEditor = new Component.BaseItemEditor(m_application.ActiveCellar);
			m_baseEditor.Location = new Point(0, 10);
			m_baseEditor.Size = container.Size;
			m_baseEditor.Visible = false;
			container.Controls.Add(m_baseEditor);

			// CONTACT EDITOR
			m_contactEditor = new Component.ContactItemEditor(m_application.ActiveCellar);
			m_contactEditor.Location = new Point(0, 10);
			m_contactEditor.Size = container.Size;
			m_contactEditor.Visible = false;
			container.Controls.Add(m_contactEditor);

			// Items are created last, after both editors exist, because selection changes reach
			// SetActiveControl, which uses them.
			otCombo.CreateItems();
		}

		public IApplication Application
		{
			get { return m_application; }
		}
	
		protected override void Dispose( bool disposing )
		{
			this.inputPanel1.EnabledChanged -= new EventHandler(inputPanel1_EnabledChanged);
			this.inputPanel1.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.dummyMenu = new System.Windows.Forms.MainMenu();
			this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();

			this.inputPanel1.EnabledChanged +=new EventHandler(inputPanel1_EnabledChanged);
			this.Menu = this.dummyMenu;
			this.Text = "Administration";
		}
		#endregion

		#region controls
		private void otCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetActiveControl();
		}

		/// <summary>
		/// For contact types, layout is recomputed before the contact editor is shown so its height
		/// already accounts for the input panel. The base editor keeps the full container size.
		/// </summary>
		private void SetActiveControl()
		{
			if (otCombo.Selected == Framework.ObjectType.Provider || otCombo.Selected == Framework.ObjectType.Owner) 
			{
				m_contactEditor.Type = otCombo.Selected;
				m_baseEditor.Visible = false;
				EnsureControlLocation();
				m_contactEditor.Visible = true;
				return ;
			}
			m_baseEditor.Type = otCombo.Selected;
			m_contactEditor.Visible = false;
			m_baseEditor.Visible = true;
		}
		#endregion
		
		#region Dynamics 
		private void inputPanel1_EnabledChanged(object sender, System.EventArgs e)
		{
			EnsureControlLocation();
		}

		/// <summary>
		/// The container takes the client height minus 35 pixels for the combo row. Only a visible
		/// contact editor is shortened by the input panel; for example, a container of 200 with a
		/// panel 80 high leaves 120.
		/// </summary>
		private void EnsureControlLocation()
		{
			container.Size = new Size(this.ClientSize.Width, this.ClientSize.Height - 35);
			m_baseEditor.Size = container.Size;
			m_contactEditor.Size = container.Size;
			otCombo.Width = this.ClientSize.Width - 110;
			if (otCombo.Selected == Framework.ObjectType.Provider || otCombo.Selected == Framework.ObjectType.Owner) 
			{
				if (inputPanel1.Enabled) 
				{
					m_contactEditor.Height = container.Height - inputPanel1.Bounds.Height;
				}
				else 
				{
					m_contactEditor.Height = container.Height;
				}
			}
		}
		#endregion

		#region Events
		private void OnScreenSizeChanged(object sender, EventArgs e) 
		{
			EnsureControlLocation();
		}
		#endregion
	}
}
