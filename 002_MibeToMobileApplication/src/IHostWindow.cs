namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// Fenetres pouvant etre supportés par une TabPage.
    /// </summary>
    public interface IHostWindow
    {
        void Register(TabPageWindow window);
        void UnRegister(TabPageWindow window);
        /// <summary>
        /// Tells whether this tab page window is currently registered.
        /// </summary>
        bool IsRegister(TabPageWindow window);
    }
}
