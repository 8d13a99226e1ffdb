namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// Byte values 0 to 2 rise with size; Small is the default zero value.
    /// </summary>
    public enum RackSizeMode : byte
    {
        /// <summary>
        /// Use small size when displaying a rack
        /// </summary>
        Small = 0x00,

        /// <summary>
        /// Use normal size when displaying a rack
        /// </summary>
        Normal = 0x01,

        /// <summary>
        /// Use large size when displaying a rack
        /// </summary>
        Large = 0x02
    }
}
