using System;
using System.IO;

namespace MibeTo.Mobile.Application
{
	public class Program
	{
		[STAThread]
		public static void Main()
		{
			// Le dossier du programme, terminé par un séparateur (Start l'utilise comme préfixe)
			string folder = Path.GetDirectoryName(typeof(Program).Assembly.Location) + Path.DirectorySeparatorChar;
			// Start runs the message loop and returns only after the application exits.
			new OCApplication().Start(folder);
		}
	}
}
