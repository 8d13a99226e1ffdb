namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// Types of window tabs
    /// </summary>
    public enum TabPageType : byte
    {
        /// <summary>
        /// Display the default tab
        /// </summary>
        Default = 1 << 0,

        /// <summary>
        /// Display the general tab
        /// </summary>
        General = 1 << 1,

        /// <summary>
        /// Display the rack tabl
        /// </summary>
        Rack    = 1 << 2,

        /// <summary>
        /// Display the wines bought and sold
        /// </summary>
        Sales   = 1 << 3,

        /// <summary>
        /// Display the wines images
        /// </summary>
        Image   = 1 << 4,

        /// <summary>
        /// Display the wine notes
        /// </summary>
        Note    = 1 << 5,

        /// <summary>
        /// Each member is one bit, 1 through 64; one more bit (128) still fits the byte base type.
        /// No member is zero, so the default value names no tab.
        /// </summary>
        Stat    = 1 << 6,
    }
}
