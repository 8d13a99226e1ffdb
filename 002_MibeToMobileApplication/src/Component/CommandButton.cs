/*
 * PictureBox used as a command button that carries a string Tag, initialised to an empty string,
 * for callers to identify it.
 */
using System.Drawing.Imaging;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application.Component
{
	public class CommandButton : PictureBox
	{
		private string m_tag = string.Empty;

		#region Constructor
		public CommandButton()
		{

		}
		#endregion


		#region Properties

		#region Tag
		public string Tag
		{
			get { return m_tag; }
			set { m_tag = value; }
		}
		#endregion
		#endregion
	}
}
