namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// Display is an alias with the same value as Window, so the two compare equal.
    /// </summary>
    public enum RendererMode
    {
        /// <summary>
        /// Render for window display
        /// </summary>
        Window,

        /// <summary>
        /// Render for wine select dialog
        /// </summary>
        Select,

        // Noms utilisés par le code
        Display = Window,
    }
}
