/*
 * Wraps an IWindow in a tab page, exposing it through the Window property and capping the tab
 * caption length so long titles are shortened with an ellipsis.
 */
using System.Windows.Forms;

namespace MibeTo.Mobile.Application
{
    public class TabPageWindow : TabPage
    {
        #region Private Data

        private IWindow m_window = null;
        private const int MAX_CHARS = 20;

        #endregion

        #region Constructor

        internal TabPageWindow(IWindow window)
        {
            m_window = window;
        }

        #endregion

        #region Public Properties

        public IWindow Window
        {
            get
            {
                return m_window;
            }
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Titles under 20 characters are kept as given; longer ones keep their first 17
                // characters plus "...", so a 25-character title becomes 20 characters. A null
                // value leaves the text unchanged.
                if ((value != null) && (value.Length < MAX_CHARS))
                {
                    base.Text = value; 
                }
                else if (value != null)
                {
                     base.Text = value.Substring(0,17) + "...";
                }
            }
        }


        #endregion
    }
}
