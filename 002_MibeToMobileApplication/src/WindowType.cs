namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// Window types
    /// </summary>
    public enum WindowType
    {
        /// <summary>
        /// Window is the home
        /// </summary>
        Home,

        /// <summary>
        /// Window is a wine
        /// </summary>
        Wine,

        /// <summary>
        /// Window is a new cellar
        /// </summary>
        NewCellar,

        /// <summary>
        /// Window is an mibeto
        /// </summary>
        MibeTo,

        /// <summary>
        /// Window is a grid
        /// </summary>
        Grid,

        /// <summary>
        /// Window is a rack
        /// </summary>
        Rack,

        /// <summary>
        /// Window is an administration list
        /// </summary>
        AdminList,

        /// <summary>
        /// Window is an administration rack
        /// </summary>
        AdminRack,

        /// <summary>
        /// Sync takes 8 and AdminLegends 9 from their position; a member added above them renumbers
        /// both.
        /// </summary>
        Sync,

        /// <summary>
        /// WineEditor below is an alias of Wine, so a switch cannot have case labels for both, and
        /// ToString of that value may give either name.
        /// </summary>
        AdminLegends,

        // Noms utilisés par le code
        WineEditor = Wine,
    }
}
