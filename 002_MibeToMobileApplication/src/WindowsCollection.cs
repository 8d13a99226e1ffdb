using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// Collection of windows for the application
    /// </summary>
    public class WindowsCollection
    {
        /// <summary>
        /// Holds initialized forms in the application
        /// </summary>
        private System.Collections.ArrayList m_list = null;

        /// <summary>
        /// Holds reference to the application
        /// </summary>
        private IApplication m_application = null;

        /// <summary>
        /// Creates a new windowscollection
        /// </summary>
        /// <param name="application">Application reference</param>
        internal WindowsCollection(IApplication application)
        {
            m_application = application;
            // The list starts empty, so Count is 0 and the indexer returns null for every index.
            m_list = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Return application reference
        /// </summary>
        public IApplication Application
        {
            get
            {
                return m_application;
            }
        }

        /// <summary>
        /// The number of windows in collection
        /// </summary>
        public int Count
        {
            get
            {
                return m_list.Count;
            }
        }

        /// <summary>
        /// Gets window item from collection
        /// </summary>
        public IWindow this[int index]
        {
            get
            {
                // An index outside 0..Count-1 returns null instead of throwing, so callers must
                // check the result.
                if (index > -1 && index < m_list.Count)
                {
                    return (IWindow)m_list[index];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Add a new window form to the application
        /// </summary>
        /// <param name="window">IWindow implemented object</param>
        internal void Add(IWindow window)
        {
            // Duplicates, as judged by Equals, are ignored, so each window is held at most once.
            if (!m_list.Contains(window))
            {
                m_list.Add(window);
            }
        }

        /// <summary>
        /// Gets a collection of specific windowtype
        /// </summary>
        /// <param name="windowType">Type of window to retrieve</param>
        /// <returns>WindowsCollection</returns>
        public WindowsCollection GetWindows(WindowType windowType)
        {
            // The result is a new list bound to the same application. Later Add or Remove calls on
            // either collection do not affect the other, though both refer to the same window
            // objects.
            WindowsCollection c = new WindowsCollection(Application);

            for (int i = 0; i < this.Count; i++)
            {
                IWindow w = this[i];
                if (w.Type == windowType)
                    c.Add(w);
            }

            return c;
        }

        /// <summary>
        /// Removes a form
        /// </summary>
        /// <param name="window">IWindow object</param>
        internal void Remove(IWindow window)
        {
            // Removing a window that is not held does nothing.
            if (m_list.Contains(window))
            {
                m_list.Remove(window);
            }
        }
    }
}
