/*
 * Fills the Renderers submenu with one item per registered cellar renderer and restores the
 * renderer saved in the "Renderer" settings section. Clicking an item sets the renderer manager's
 * Selected value. The manager's Change event then updates the check marks and saves the choice. If
 * a cellar is open, it also closes and reopens it so the new renderer is used.
 */
using System;
using System.Windows.Forms;

namespace MibeTo.Mobile.Application
{
	public class RKCellarRenderers : DefaultRootKit
	{
		internal RKCellarRenderers()
		{
		}

		public override void OnInitialize(IApplication application)
		{
			base.OnInitialize (application);

			Set();
		}

		public override void OnUnInitialize()
		{
			base.OnUnInitialize ();
		}

		#region Private method
		private void Set()
		{
			// Both Restore calls come before the Change handler is subscribed at the end of Set,
			// so restoring the saved renderer never triggers the reopen logic. With no renderers
			// at all, the submenu is disabled.
			Restore();
			CellarRendererManager cRendererMgr = ((OCApplication)this.Application).CellarRendererManager;
			if (cRendererMgr.Count > 0)
			{
				for (int i=0;i < cRendererMgr.Count;i++)
				{
					MenuItem m = new MibeTo.Mobile.Application.Component.CellarRendererMenuItem(cRendererMgr[i]);
					((OCApplication)this.Application).MenuManager.Renderers.MenuItems.Add(m);
					m.Click += new EventHandler(menu_Click);
				}
				Restore();
				CheckMenuItems();
			}
			else
			{
				//Disable menu renderers
				((OCApplication)this.Application).MenuManager.Renderers.Enabled = false;
			}

			((OCApplication)this.Application).CellarRendererManager.Change += 
				new EventHandler(CellarRendererManager_Change);
		}

		private void RKCellarRenderers_InternalStartUp(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Matches the saved full type name (GetType().ToString()) against each renderer. If the
		/// saved value is the "NULL" sentinel, or no renderer has that name, the first renderer is
		/// selected. With an empty manager, Selected is left untouched.
		/// </summary>
		private void Restore()
		{
			Section section = this.Application.AppSettings.CreateOrOpen("Renderer");
			string active = section.Get("Active","NULL");
			if (active != "NULL")
			{
				CellarRendererManager crm = ((OCApplication)this.Application).CellarRendererManager;
				bool found = false;
				for (int i=0; i < crm.Count; i++)
				{
					if (crm[i].GetType().ToString() == active)
					{
						crm.Selected = crm[i];
						found = true;
						break;
					}
				}
				if (!found)
				{
					if (crm.Count > 0)
					{
						crm.Selected = crm[0];
					}
				}
			}
			else
			{
				CellarRendererManager crm = ((OCApplication)this.Application).CellarRendererManager;
				if (crm.Count > 0)
				{
					crm.Selected = crm[0];
				}
			}
		}

		/// <summary>
		/// Writes the selected renderer's type name, or "NULL" when nothing is selected or no
		/// renderer exists. "NULL" is the same sentinel that Restore treats as having no saved
		/// choice.
		/// </summary>
		private void SaveActiveRenderer()
		{
			Section section = this.Application.AppSettings.CreateOrOpen("Renderer");
			CellarRendererManager crm = ((OCApplication)this.Application).CellarRendererManager;
			if (crm.Count > 0)
			{
				ICellarRenderer renderer = crm.Selected;
				if (renderer != null)
				{
					section.Set("Active",renderer.GetType().ToString());
				}
				else
				{
					section.Set("Active","NULL");
				}
			}
			else
			{
				section.Set("Active","NULL");
			}
		}
		#endregion

		#region Menu event
		private void menu_Click(object sender,EventArgs e)
		{
			((OCApplication)this.Application).CellarRendererManager.Selected = ((MibeTo.Mobile.Application.Component.CellarRendererMenuItem)sender).Renderer;
		}
		#endregion

		/// <summary>
		/// Casts every child of the Renderers submenu to CellarRendererMenuItem, so anything else
		/// added there makes this throw. Exactly the item whose renderer is the current selection
		/// gets checked.
		/// </summary>
		private void CheckMenuItems()
		{
			MenuItem menu = ((OCApplication)this.Application).MenuManager.Renderers;
			ICellarRenderer current = ((OCApplication)this.Application).CellarRendererManager.Selected;
			for (int i=0; i < menu.MenuItems.Count; i++)
			{
				MibeTo.Mobile.Application.Component.CellarRendererMenuItem item = (MibeTo.Mobile.Application.Component.CellarRendererMenuItem)menu.MenuItems[i];
				item.Checked = (item.Renderer == current);
			}
		}

		private void CellarRendererManager_Change(object sender, EventArgs e)
		{
			CheckMenuItems();
			SaveActiveRenderer();
			if (this.Application.ActiveCellar != null)
			{
				this.Application.ShowMessage
					("La fermeture de votre cave est nécessaire pour prendre en "+
					"compte la modification."
					,MessageBoxIcon.Information
					,MessageBoxButtons.OK);
				string path = this.Application.ActiveCellar.FilePath;
				this.Application.Close();
				this.Application.Open(path);
			}
		}
	}
}
