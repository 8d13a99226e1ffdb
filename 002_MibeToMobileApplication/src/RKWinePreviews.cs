/*
 * Offers the application's wine previews as menu items and keeps the selection in step. At
 * initialization it adds one WinePreviewMenuItem per preview, then restores the selected preview
 * from the Active key of the WinePreview settings section, falling back to the first preview. A
 * click selects that item's preview and saves its type name. Each Change event from the preview
 * manager updates the check marks and passes the selected preview to every rack window.
 */
using System;
using System.Windows.Forms;

namespace MibeTo.Mobile.Application
{
	public class RKWinePreviews:DefaultRootKit
	{
		internal RKWinePreviews():base() {}

		public override void OnInitialize(IApplication application)
		{
			base.OnInitialize(application);

			((OCApplication)application).WinePreviewManager.Change += new EventHandler(this.WinePreviewManager_Change);
			// Subscribing before the menu is built means that a Change raised when Restore sets
			// the selection reaches WinePreviewManager_Change.
			this.CreateMenuItems();
		}

		public override void OnUnInitialize()
		{
			((OCApplication)this.Application).WinePreviewManager.Change -= new EventHandler(this.WinePreviewManager_Change);
			base.OnUnInitialize();
		}

		private void CreateMenuItems()
		{
			WinePreviewManager manager = ((OCApplication)this.Application).WinePreviewManager;

			// With no previews the menu is disabled and Restore is skipped, so nothing is
			// selected.
			if(manager.Count > 0)
			{
				for(int pos =0;pos < manager.Count ; pos++)
				{
					MenuItem item = new WinePreviewMenuItem(manager[pos]);
					((OCApplication)this.Application).MenuManager.WinePreviews.MenuItems.Add(item);

					item.Click += new EventHandler(menu_Click);
				}
				this.Restore();
			}
			else
				((OCApplication)this.Application).MenuManager.WinePreviews.Enabled = false;
			
		}

		private void Restore()
		{
			// Active stores the full type name of the selected preview, and "NULL" means none; a
			// missing key also reads as "NULL".
			Section section = this.Application.AppSettings.CreateOrOpen("WinePreview");
			string activeName = section.Get("Active","NULL");
			if(activeName != "NULL")
			{
				// find the preview
				WinePreviewManager manager = ((OCApplication)this.Application).WinePreviewManager;
				if(manager.Count > 0)
				{
					bool found = false;
					for(int pos=0;pos < manager.Count;pos++)
					{
						// Previews are matched by type name. If the stored name matches none of
						// them, as when that preview type is no longer present, the first preview
						// is selected.
						if(manager[pos].GetType().ToString() == activeName)
						{
							manager.Selected = manager[pos];
							found = true;
							break;
						}
					}
					if(found == false && manager.Count > 0)
						manager.Selected = manager[0];
				}
			}
			else
			{
				WinePreviewManager manager = ((OCApplication)this.Application).WinePreviewManager;
				if(manager.Count > 0)
					manager.Selected = manager[0];
			}
		
		}

		/// <summary>
		/// Writes the selected preview's type name, or "NULL" when there are no previews or none is
		/// selected, in the form that Restore reads back.
		/// </summary>
		private void SaveActivePreview()
		{
			Section section = this.Application.AppSettings.CreateOrOpen("WinePreview");
			WinePreviewManager manager = ((OCApplication)this.Application).WinePreviewManager;
			if(manager.Count > 0)
			{	
				IWinePreview preview = manager.Selected;
				if(preview != null)		
					section.Set("Active",preview.GetType().ToString());
				else
					section.Set("Active","NULL");
			}
			else
				section.Set("Active","NULL");
		}

		private void menu_Click(object sender,EventArgs e)
		{
			((OCApplication)this.Application).WinePreviewManager.Selected = ((WinePreviewMenuItem)sender).WinePreview;
			this.SaveActivePreview();
		}

		private void CheckMenuItems()
		{
			MenuItem menu = ((OCApplication)this.Application).MenuManager.WinePreviews;
			IWinePreview current = ((OCApplication)this.Application).WinePreviewManager.Selected;
			// Each item is cast to WinePreviewMenuItem, so the submenu is expected to hold only
			// the items added by CreateMenuItems.
			for(int pos=0;pos < menu.MenuItems.Count;pos++)
			{
				WinePreviewMenuItem item = (WinePreviewMenuItem)menu.MenuItems[pos];
				// Compares by reference, so only the item built for the selected preview is
				// checked, and Checked is written only when its value changes.
				if(item.WinePreview == current)
				{
					if(item.Checked == false)
						item.Checked = true;
				}
				else
				{
					if(item.Checked == true)
						item.Checked = false;
				}
			}
		}

		private void CheckWindows()
		{
			WindowsCollection windowsCol = this.Application.Windows.GetWindows(WindowType.Rack);
			IWinePreview current = ((OCApplication)this.Application).WinePreviewManager.Selected;
			// Every rack window gets the current preview, even when it is null.
			if(windowsCol != null)
			{
				for(int pos=0;pos < windowsCol.Count;pos++)
				{
					((IRackWindow)windowsCol[pos]).SetWinePreview(current);
				}
			}
		}

		private void WinePreviewManager_Change(object sender, EventArgs e)
		{
			this.CheckMenuItems();
			this.CheckWindows();
		}




	}
}
