/*
 * Base for tab-page windows. A subclass hands its TabPageWindow to RegisterTabWindow, and Show and
 * Close then register or unregister that page with the host window of the OCApplication the window
 * was built with. Close then raises _Close and calls the Dispose hook, in that order, so listeners
 * see the event before cleanup runs. The four events (CommandChange, _Close, Activate, Load) are
 * raised only through their internal Fire methods. GetOrientationType reads the size of the main
 * form.
 */
using System;

namespace MibeTo.Mobile.Application
{
    public abstract class DefaultWindow : IWindow
    {
        private IApplication m_application = null;

        private TabPageWindow m_tabPageWindow = null;

        protected DefaultWindow(IApplication application)
        {
            m_application = application;
        }

        /// <summary>
        /// Must be called before Show or Close; until then the stored page is null, and that null
        /// is what reaches Register or UnRegister.
        /// </summary>
        protected virtual void RegisterTabWindow(TabPageWindow window)
        {
            m_tabPageWindow = window;
        }
        
        /// <summary>
        /// Gets the sdk application.
        /// </summary>
        public IApplication Application
        {
            get
            {
                return m_application;
            }
        }
        
        /// <summary>
        /// <see cref="IWindow.Show"/>
        /// </summary>
        public virtual void Show()
        {
            ((OCApplication)m_application).HostWindow.Register(m_tabPageWindow);
        }

        /// <summary>
        /// Closes the window.
        /// </summary>
        public virtual void Close()
        {
            ((OCApplication)m_application).HostWindow.UnRegister(m_tabPageWindow);
            // Raised after UnRegister, so handlers run once the page has already left the host.
            Fire_Close();
            Dispose();
        }
                
        public event EventHandler CommandChange;

        internal virtual void Fire_CommandChange()
        {
            // Each Fire method checks for null because invoking an event with no subscribers would
            // throw a NullReferenceException.
            if (CommandChange != null)
                CommandChange(this, EventArgs.Empty);
        }

        public event EventHandler _Close;

        internal virtual void Fire_Close()
        {
            if (_Close != null)
                _Close(this, EventArgs.Empty);
        }

        public event EventHandler Activate;

        internal virtual void FireActivate()
        {
            if (Activate != null)
                Activate(this, EventArgs.Empty);
        }

        public event EventHandler Load;

        internal virtual void FireLoad()
        {
            if (Load != null)
                Load(this, EventArgs.Empty);
        }
        
        public abstract WindowType Type
        {
            get;
        }
        
        public virtual string Caption
        {
            get
            {
                return "DefaultWindow";
            }
        }

        protected virtual void Dispose()
        {
        }
        
        public virtual void OnCommand(byte command)
        {
        }

        /// <summary>
        /// The default of null means no menu commands; HomeWindow overrides this to return its own
        /// array.
        /// </summary>
        public virtual WindowCommand[] GetCommands()
        {
            return null;
        }

        public DeviceOrientationType GetOrientationType()
        {
            // Casts to OCApplication, so the application given to the constructor must be one.
            System.Drawing.Size s = ((OCApplication)this.Application).Main.Size;
            // Only a strictly taller size counts as Portrait: 240x320 gives Portrait, while
            // 320x240 and a square 240x240 both give Landscape.
            if (s.Height > s.Width)
                return DeviceOrientationType.Portrait;
            else
                return DeviceOrientationType.Landscape;
        }
    }
}
