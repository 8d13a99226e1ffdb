/*
 * Reopens the last cellar at start-up. Each OpenCellar event stores the active cellar's path under
 * General/AutoOpen in the application settings, and ApplicationStartUp passes the stored value to
 * Open.
 */
using System;

namespace MibeTo.Mobile.Application
{
	public class RKAutoOpen : DefaultRootKit
	{
		internal RKAutoOpen()
		{
		}

		public override void OnInitialize(IApplication application)
		{
			base.OnInitialize (application);

			this.Application.OpenCellar				+= new EventHandler(Application_OpenCellar);
			this.Application.ApplicationStartUp	+= new EventHandler(Application_ApplicationStartUp);
		}

		public override void OnUnInitialize()
		{
			base.OnUnInitialize();

			this.Application.OpenCellar				-= new EventHandler(Application_OpenCellar);
			this.Application.ApplicationStartUp	-= new EventHandler(Application_ApplicationStartUp);
		}

		private void Application_OpenCellar(object sender, EventArgs e)
		{
			if (this.Application.ActiveCellar != null)
			{
				this.Application.AppSettings["General"]["AutoOpen"] = this.Application.ActiveCellar.FilePath;
			}
		}

		private void Application_ApplicationStartUp(object sender, EventArgs e)
		{
			// No check is made here: whatever the settings return for AutoOpen, including on the
			// very first run, goes straight to Open.
			string filePath = this.Application.AppSettings["General"]["AutoOpen"];

			this.Application.Open(filePath);
		}
	}
}
