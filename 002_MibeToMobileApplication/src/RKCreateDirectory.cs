/*
 * At initialization, makes sure the AddIns, Options, Cache and Devices folders exist under the
 * application path, ignoring any failure to create one.
 */
using System.IO;

namespace MibeTo.Mobile.Application
{
	public class RKCreateDirectory:DefaultRootKit
	{
		internal RKCreateDirectory():base(){}

		public override void OnInitialize(IApplication application)
		{
			base.OnInitialize(application);

			this.EnsureDirectory("AddIns");
			this.EnsureDirectory("Options");
			this.EnsureDirectory("Cache");
			this.EnsureDirectory("Devices");
		}

		public override void OnUnInitialize()
		{
			base.OnUnInitialize();
		}

		private void EnsureDirectory(string name)
		{
			string sAppPath = this.Application.Path;
			// The name is appended to Application.Path with no separator, so the folder lands
			// inside the application folder only if Path ends with one. A failed creation is
			// swallowed, and startup goes on without that folder.
			if(Directory.Exists(sAppPath + name) == false)
			{
				try
				{
					Directory.CreateDirectory(sAppPath + name); 
				}
				catch
				{
				}
			}
		}
	}
}
