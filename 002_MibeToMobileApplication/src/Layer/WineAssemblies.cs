/*
 * Edits a wine's blend: each row pairs a percentage with a type of wine and a delete check box.
 * Changes are recorded in m_wine.AssemblyWorkqueue as DigitalCreate or DigitalDelete entries; rows
 * added here go to the queue, not to m_wine.Assemblies. Bind builds a row for each saved assembly
 * and for each queued one not yet saved. Each row control keeps its Assembly in Tag, so the
 * handlers know which one to change. Apply closes with OK only when EnsureValideQueue finds the
 * remaining percentages total 100 or 0. EnsureControlLocation redoes the layout on form resize and
 * on the device's screen-size change.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using MibeTo.Mobile.Framework;
using MibeTo.Mobile.Application.Component;

namespace MibeTo.Mobile.Application.Layer
{
	public class WineAssemblies : System.Windows.Forms.Form
	{
		#region Private Constants

		private const int DEFAULT_HEIGHT	= 30;

		#endregion

		#region Windows Form Designer generated code
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Button btnApply;

		private System.Windows.Forms.TextBox newPercentText;
		private System.Windows.Forms.Label percentLabel;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.ComboBox typeOfWineList;
		private System.Windows.Forms.Panel containerPanel;
		#endregion

		#region Private Members

		private Wine			m_wine			= null;
		private IApplication	m_application	= null;
		private Line			topLine			= null;
		private Line			bottomLine		= null;
		private OCLabelTitle	title			= null;
		/// <summary>
		/// Number of rows built so far; CreateLine uses it as the next row index, then increments
		/// it.
		/// </summary>
		private int				line			= 0;

		#endregion

		#region Constructor/Destructor

		internal WineAssemblies(IApplication application, Wine wine)
		{
			InitializeComponent();

			Closing += new System.ComponentModel.CancelEventHandler(WineAssemblies_Closing);

			if (wine == null)
			{
				throw new ArgumentNullException("wine");
			}

			m_wine			= wine;
			m_application	= application;
			// Removed again in WineAssemblies_Closing; the form's own Resize is hooked only after
			// the first layout.
			m_application.DeviceManager.ScreenSizeChanged += new EventHandler(OnScreenSizeChanged);

			SetControlFont();
			Bind();
			Utility.PushBaseItems(m_application.ActiveCellar, typeOfWineList, ObjectType.TypeOfWine, null, false);

			// Needs topLine, bottomLine and title, which Bind creates, so it must come after Bind.
			EnsureControlLocation();
			Resize += new EventHandler(OnScreenSizeChanged);
		}

		#endregion

		private void EnsureControlLocation()
		{
			Utility.SetControlWidth(topLine, this.Width);
			Utility.SetControlWidth(bottomLine, this.Width);
			Utility.SetControlWidth(title, this.Width);

			// The panel spans the form width and leaves 42 px below it; with client height 268 and
			// panel top 64 the height is 268 - 106 = 162.
			containerPanel.Size		= new Size(this.Width, this.ClientSize.Height - (containerPanel.Top + 42));
			btnApply.Location		= new Point(this.Width - (btnApply.Width + 10), containerPanel.Bottom + 8);

			bottomLine.Location		= new Point(0, containerPanel.Bottom + 1);

			addButton.Location		= new Point(this.Width - (addButton.Width + 10), addButton.Top);
			// Stretches the add-row combo between the percent label and the add button with a 5 px
			// gap.
			Utility.SetControlWidth(typeOfWineList, (addButton.Left - percentLabel.Right - 5));

			int left				= 0;

			// CreateLine adds each row's combo before its check box, so `left` always holds the
			// position just right of the same row's combo; text boxes are not moved.
			for (int i = 0; i < containerPanel.Controls.Count; i++)
			{
				Control control	= containerPanel.Controls[i];

				if (control is TagComboBox)
				{
					Utility.SetControlWidth(control, typeOfWineList.Width);
					left			= control.Right + 10;
				} 
				else if (control is TagCheckBox)
				{
					control.Left	= left;
				}
			}
		}

		#region Private Methods

		/// <summary>
		/// Saved assemblies come first, then queued items missing from m_wine.Assemblies, so
		/// pending creates from an earlier edit reappear as rows.
		/// </summary>
		private void Bind()
		{
			for (int i = 0; i < m_wine.Assemblies.Count; i++)
			{
				CreateLine((Assembly)m_wine.Assemblies[i]);
			}

			for (int i = 0; i < m_wine.AssemblyWorkqueue.Count; i++)
			{
				if (m_wine.Assemblies.Contains(m_wine.AssemblyWorkqueue[i].Item) == false)
				{
					CreateLine(m_wine.AssemblyWorkqueue[i].Item);
				}
			}

			title			= new OCLabelTitle();
			title.Text		= "Gestion des assemblages";
			title.Font		= Utility.GetThemeFont();
			title.Size		= new Size(this.Width, 24);
			title.ForeColor	= Utility.GetForeColor();
			title.Location	= new Point(0, 0);

			this.Controls.Add(title);

			topLine			= new Line();
			topLine.Location= new Point(0, 63);
			topLine.Size	= new Size(this.Width, 1);
			topLine.BackColor	= System.Drawing.Color.Black;
			this.Controls.Add(topLine);
			topLine.BringToFront();

			bottomLine=new Line();
			bottomLine.Location = new System.Drawing.Point(0, btnApply.Top - 10);
			bottomLine.Size = new System.Drawing.Size(this.Width, 1);
			bottomLine.BackColor = System.Drawing.Color.Black;
			this.Controls.Add(bottomLine);
			bottomLine.BringToFront();
		}



		/// <summary>
		/// Only the form's direct children are styled here; panel rows get their font in
		/// CreateLine.
		/// </summary>
		private void SetControlFont()
		{
			for (int i = 0; i < this.Controls.Count; i++)
			{
				if (this.Controls[i] is TextBox || this.Controls[i] is ComboBox || this.Controls[i] is Label || this.Controls[i] is Button)
				{
					this.Controls[i].Font	= Utility.GetThemeFontRegular();
				}
			}
		}

		private void CreateLine(Assembly asm)
		{
			// A queued DigitalDelete for this assembly makes the row start with its delete box
			// checked.
			bool isDeleted				= (m_wine.AssemblyWorkqueue.Get(WorkqueueItemType.DigitalDelete, asm) != null);

			TagTextBox assemblyValue	= new TagTextBox();
			assemblyValue.Size			= newPercentText.Size;
			assemblyValue.Location		= new System.Drawing.Point(7, line * DEFAULT_HEIGHT + 10);
			assemblyValue.Text			= asm.Percent.ToString();
			assemblyValue.Tag			= asm;
			assemblyValue.Font			= Utility.GetThemeFontRegular();
			assemblyValue.LostFocus		+= new EventHandler(PercentTxt_Leave);
			containerPanel.Controls.Add(assemblyValue);

			TagComboBox typeOfWine		= new TagComboBox();
			typeOfWine.Size				= typeOfWineList.Size;
			typeOfWine.Location			= new System.Drawing.Point(44, line * DEFAULT_HEIGHT + 10);
			containerPanel.Controls.Add(typeOfWine);
			typeOfWine.Tag				= asm;
			typeOfWine.Font				= Utility.GetThemeFontRegular();
			typeOfWine.DropDownStyle	= ComboBoxStyle.DropDownList;
			Utility.PushBaseItems(m_application.ActiveCellar, typeOfWine, ObjectType.TypeOfWine, asm.Cepage, false);
			// Hooked after the list is filled, so any selection change made while filling does not
			// reach UpdateQueue.
			typeOfWine.SelectedIndexChanged	+= new EventHandler(Combo_SelectedIndexChanged);

			TagCheckBox deleteAssembly		= new TagCheckBox();
			deleteAssembly.Checked			= false;
			deleteAssembly.Text				= "X";
			deleteAssembly.Font				= Utility.GetThemeFontRegular();
			deleteAssembly.Tag				= asm;
			// Set before CheckStateChanged is hooked, so restoring the saved state does not queue
			// anything.
			deleteAssembly.Checked			= isDeleted;
			deleteAssembly.Location			= new Point(typeOfWine.Right + 10, line * DEFAULT_HEIGHT + 10);
			deleteAssembly.ThreeState		= false;
			deleteAssembly.CheckStateChanged	+= new EventHandler(DeleteCheckBox_CheckedChanged);
			containerPanel.Controls.Add(deleteAssembly);

			line++;
		}

		#endregion

		#region Dispose

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.btnApply = new System.Windows.Forms.Button();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.containerPanel = new System.Windows.Forms.Panel();
			this.newPercentText = new System.Windows.Forms.TextBox();
			this.percentLabel = new System.Windows.Forms.Label();
			this.typeOfWineList = new System.Windows.Forms.ComboBox();
			this.addButton = new System.Windows.Forms.Button();
			this.btnApply.Location = new System.Drawing.Point(160, 240);
			this.btnApply.Text = "Appliquer";
			this.btnApply.Click += new System.EventHandler(this.btnSave_Click);
			this.containerPanel.Location = new System.Drawing.Point(8, 64);
			this.containerPanel.Size = new System.Drawing.Size(224, 160);
			this.newPercentText.Location = new System.Drawing.Point(8, 32);
			this.newPercentText.Size = new System.Drawing.Size(32, 20);
			this.newPercentText.Text = "100";
			this.percentLabel.Location = new System.Drawing.Point(40, 35);
			this.percentLabel.Size = new System.Drawing.Size(24, 16);
			this.percentLabel.Text = "%";
			this.typeOfWineList.Location = new System.Drawing.Point(56, 32);
			this.typeOfWineList.Size = new System.Drawing.Size(144, 21);
			this.addButton.Location = new System.Drawing.Point(208, 32);
			this.addButton.Size = new System.Drawing.Size(24, 20);
			this.addButton.Text = "+";
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			this.Controls.Add(this.addButton);
			this.Controls.Add(this.typeOfWineList);
			this.Controls.Add(this.percentLabel);
			this.Controls.Add(this.newPercentText);
			this.Controls.Add(this.containerPanel);
			this.Controls.Add(this.btnApply);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Text = "Assemblages";
		}
		#endregion

		#region Event Handler

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			if (EnsureValideQueue())
				DialogResult				= DialogResult.OK;
		}

		private void addButton_Click(object sender, System.EventArgs e)
		{
			AddNewLine();
		}

		private void AddNewLine()
		{
			if (typeOfWineList.SelectedIndex > -1)
			{
				// TryParse is given 0 as its fallback; only 1 to 100 is accepted, and nothing
				// happens when no type is selected.
				byte percent		= Utility.TryParse(newPercentText.Text, (byte)0);

				if (percent > 0 && percent < 101)
				{
					Assembly asm	= (Assembly)m_wine.Cellar.CreateItem(ObjectType.Assembly);
					// The new assembly exists only as a DigitalCreate entry in the queue, which is
					// how Bind and EnsureValideQueue find it.
					m_wine.AssemblyWorkqueue.Set(WorkqueueItemType.DigitalCreate, asm);
					asm.Percent		= percent;
					asm.Cepage		= (TypeOfWine)typeOfWineList.Items[typeOfWineList.SelectedIndex];

					CreateLine(asm);
				}
			}
		}

		/// <summary>
		/// Unchecking records DigitalCreate whether or not the assembly is already in
		/// m_wine.Assemblies.
		/// </summary>
		private void DeleteCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			TagCheckBox checkBox	= (TagCheckBox)sender;
			Assembly asm			= (Assembly)checkBox.Tag;

			if (checkBox.Checked)
			{
				m_wine.AssemblyWorkqueue.Set(WorkqueueItemType.DigitalDelete, asm);
			} 
			else
			{
				m_wine.AssemblyWorkqueue.Set(WorkqueueItemType.DigitalCreate, asm);
			}
		}

		private void Combo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			TagComboBox typeOfWine	= (TagComboBox)sender;
			Assembly asm			= (Assembly)typeOfWine.Tag;

			if (typeOfWine.SelectedIndex > -1)
			{
				asm.Cepage			= (TypeOfWine)typeOfWine.Items[typeOfWine.SelectedIndex];

				UpdateQueue(asm);
			}
		}

		/// <summary>
		/// Check the value and update the queue.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void PercentTxt_Leave(object sender, System.EventArgs e)
		{
			TagTextBox percent	= (TagTextBox)sender;
			// Text outside 1 to 100, such as "0" or "abc", is replaced by the stored percent.
			byte value			= Utility.TryParse(percent.Text, (byte)0);
			Assembly asm		= (Assembly)percent.Tag;

			if (value > 0 && value < 101)
			{
				asm.Percent		= value;

				UpdateQueue(asm);
			} 
			else
			{
				percent.Text	= asm.Percent.ToString();
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Only assemblies with no queue entry are marked DigitalCreate; an existing DigitalDelete
		/// stays, so editing a deleted row does not undo the deletion.
		/// </summary>
		private void UpdateQueue(Assembly asm)
		{
			WorkqueueItemType type	= m_wine.AssemblyWorkqueue.GetType(asm);

			if (type == WorkqueueItemType.None)
			{
				m_wine.AssemblyWorkqueue.Set(WorkqueueItemType.DigitalCreate, asm);
			}
		}

		private bool EnsureValideQueue()
		{
			bool result	= true;

			// case : new one (empty list), we don't check, 100% is the min.
			// case : deleted one (non empty list), we check all assembly without deletion.

			//! Not Empty list to enter.
			if (m_wine.AssemblyWorkqueue.Count != m_wine.AssemblyWorkqueue.ItemRemoved)
			{
				int total			= 0;

				// Saved assemblies count unless queued for deletion; the second loop adds queued
				// ones that are not saved, so each is counted once. Saved 60 and 40, the 40
				// deleted, and a new 40 added gives 100.
				for (int i = 0; i < m_wine.Assemblies.Count; i++)
				{
					Assembly asm	= (Assembly)m_wine.Assemblies[i];

					// IT CANT BE NONE so, we cant get a new object assembly that doesnt be in m_asms list
					if (m_wine.AssemblyWorkqueue.GetType(asm) != WorkqueueItemType.DigitalDelete)
					{
						total		+= asm.Percent;
					}
				}

				for (int i = 0; i < m_wine.AssemblyWorkqueue.Count; i++)
				{
					AssemblyWorkqueueItem item	= m_wine.AssemblyWorkqueue[i];

					if (m_wine.Assemblies.Contains(item.Item) == false)
					{
						if (item.ItemType != WorkqueueItemType.DigitalDelete)
						{
							total		+= item.Item.Percent;
						}
					}
				}

				// A total of 0, as when every row is deleted, is also accepted.
				if (total != 100 && total != 0)
				{
					result			= false;

					m_application.ShowMessage("Le total des assemblages doit être égal à 100%.", MessageBoxIcon.Warning, MessageBoxButtons.OK);
				}
			}

			return result;
		}
		#endregion

		private void WineAssemblies_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Detaches the screen-size handler hooked in the constructor; the Resize handler
			// belongs to the form itself.
			m_application.DeviceManager.ScreenSizeChanged -= new EventHandler(OnScreenSizeChanged);
		}

		private void OnScreenSizeChanged(object sender, EventArgs e)
		{
			EnsureControlLocation();
		}
	}
}
