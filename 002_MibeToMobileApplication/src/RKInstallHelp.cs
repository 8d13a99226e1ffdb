/*
 * At initialization, copies the embedded helpmobile.htm resource into the application folder
 * unless a file of that name is already there. If the copy fails, the partial file is deleted and
 * the exception is rethrown, so the next start tries the install again.
 */
using System.Reflection;
using System.IO;

namespace MibeTo.Mobile.Application
{
	public class RKInstallHelp:DefaultRootKit
	{
		private const string FILE_NAME = "helpmobile.htm";

		internal RKInstallHelp():base() {}

		public override void OnInitialize(IApplication application)
		{
			base.OnInitialize(application);
			this.Install();			
		}

		public override void OnUnInitialize()
		{
			base.OnUnInitialize();
		}

		private void Install()
		{
			string fileName = this.Application.Path + FILE_NAME;
			// An existing file is never overwritten, so a changed embedded resource does not
			// replace a help file that is already installed.
			if( File.Exists(fileName) == false)
			{
				Stream readFile = this.GetFile();
				FileStream writeFile = new FileStream(fileName,FileMode.Create,FileAccess.Write);
				try
				{
					// Reads up to 1024 bytes per pass and writes only the count actually read, so
					// the last short chunk is not padded.
					byte[] data = new byte[1024];
					int read=0;
					while((read = readFile.Read(data,0,1024)) > 0)
					{
						writeFile.Write(data,0,read);
					}
				}
				catch
				{
					// pas de fichier d'aide incomplet : il sera installé au prochain lancement
					writeFile.Close();
					File.Delete(fileName);
					if (readFile != null)
						readFile.Close();
					throw;
				}
				writeFile.Close();
				writeFile=null;
				readFile.Close();
				readFile=null;
			}
		}

		private Stream GetFile()
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			// GetManifestResourceStream returns null when no resource has this name; the copy loop
			// then fails inside the try, and the empty output file is deleted.
			return assembly.GetManifestResourceStream("MibeTo.Mobile.Application.Files." + FILE_NAME);
		}
	}
}
