/*
 * Loads embedded images as bitmaps and applies the regular theme font to form controls.
 */
using System.Reflection;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using MibeTo.Mobile.Application.Component;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Summary description for AppHelper.
	/// </summary>
	public class AppHelper
	{
		public AppHelper()
		{
		}

		private const string RES_NAMESPACE = "MibeTo.Mobile.Application.Files.";

        internal static Image GetImage(string name)
        {
            // The resource is looked up in the calling assembly, which is not necessarily this
            // one, under the prefix plus name; a missing resource gives null.
            Assembly asm = Assembly.GetCallingAssembly();
            Stream st = asm.GetManifestResourceStream(RES_NAMESPACE + name);
            if (st != null)
            {
                return new Bitmap(st);
            }

            return null;
        }


       internal static void ApplyFontTheme(Form form)
	    {
		    // Only the form's direct children are changed; nested controls keep their font.
		    for(int i=0;i<form.Controls.Count;i++)
		    {
			    form.Controls[i].Font = Utility.GetThemeFontRegular();
		    }
	    }

	}
}
