/*
 * Byte-backed visual intensity scale from None (0) to Intense (7), with lowercase aliases that
 * share those values.
 */
namespace MibeTo.Mobile.Framework
{
    public enum VisualIntensityType : byte
    {   
        None,
        Weak,
        Light,
        Clear,
        Supported,
        Sunk,
        Deep,
        Intense,

        // Noms utilisés par le code
        none = None,
        weak = Weak,
        delicate = Light,
        clear = Clear,
        supported = Supported,
        /// <summary>
        /// dark is an alias of Sunk (5); delicate above is an alias of Light (2).
        /// </summary>
        dark = Sunk,
        deep = Deep,
        intense = Intense
    }
}
