/*
 * Adapts a TabControl so that application windows, as TabPageWindow pages, can be shown, closed
 * and queried. Register and UnRegister add or remove pages and move the selection. The control's
 * SelectedIndexChanged handler activates the window of whichever page becomes selected, so
 * selection changes made here and by the user both lead to activation.
 */
using System;
using System.Windows.Forms;

namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// Summary description for HostWindow.
    /// </summary>
    public class HostWindow : IHostWindow
    {
        private IApplication m_application = null;
        private TabControl m_control = null;

        internal HostWindow(IApplication application, TabControl control)
        {
            m_application = application;
            m_control = control;

            // Subscribing here ties window activation to every selection change for the life of
            // this host.
            m_control.SelectedIndexChanged += new EventHandler(m_control_SelectedIndexChanged);
        }

        #region Window method

        public void Register(TabPageWindow window)
        {
            bool found = false;
            int index = 0;
            for (int i = 0; i < m_control.TabPages.Count; i++)
            {
                if (m_control.TabPages[i] == window)
                {
                    found = true;
                    index = i;
                    break;
                }
            }
            // A page that is already present is not added twice; it is only selected.
            if (!found)
            {
                m_control.TabPages.Add(window);
                index = m_control.TabPages.Count - 1;
            }
            m_control.SelectedIndex = index;
        }

        public void UnRegister(TabPageWindow window)
        {
            for (int i = 0; i < m_control.TabPages.Count; i++)
            {
                if (m_control.TabPages[i] == window)
                {
                    // A neighbour is selected before removal: the next page if one exists,
                    // otherwise the previous one. Removing the only page sets SelectedIndex to -1.
                    if (i < m_control.TabPages.Count - 1)
                    {
                        m_control.SelectedIndex = i + 1;
                    }
                    else
                    {
                        m_control.SelectedIndex = i - 1;
                    }
                    m_control.TabPages.RemoveAt(i);
                    return;
                }
            }
        }

        public bool IsRegister(TabPageWindow window)
        {
            for (int i = 0; i < m_control.TabPages.Count; i++)
            {
                if (m_control.TabPages[i] == window)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Events methods

        private void m_control_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when no page is selected. Pages whose Window is not a
            // DefaultWindow are not activated.
            if (m_control.SelectedIndex > -1)
            {
                TabPageWindow window = (TabPageWindow)m_control.TabPages[m_control.SelectedIndex];
                if (window != null && window.Window is DefaultWindow)
                {
                    ((DefaultWindow)window.Window).FireActivate();
                }
            }
        }
        #endregion
    }
}
