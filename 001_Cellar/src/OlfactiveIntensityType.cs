/*
 * Byte-backed olfactive intensity scale numbered in declaration order from None (0) to Intense
 * (8), followed by lowercase aliases.
 */
namespace MibeTo.Mobile.Framework
{
    public enum OlfactiveIntensityType : byte
    {   
        None,
        Weak,
        Discrete,
        Moderate,
        Aromatic,
        Expressive,
        Bouquete,
        Developed,
        Intense,

        // Noms utilisés par le code
        none = None,
        weak = Weak,
        discreet = Discrete,
        moderate = Moderate,
        aromatic = Aromatic,
        expressive = Expressive,
        /// <summary>
        /// perfumed is an alias of Bouquete (6); the aliases add no new values, so the range stays
        /// 0 to 8.
        /// </summary>
        perfumed = Bouquete,
        developed = Developed,
        intense = Intense
    }
}
