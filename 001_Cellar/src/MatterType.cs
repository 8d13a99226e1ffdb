/*
 * Byte-backed strength scale from None (0) to TooStrong (6).
 */
namespace MibeTo.Mobile.Framework
{
    public enum MatterType : byte
    {
        None,
        Miss,
        Weak,
        Average,
        Beautiful,
        Strong,
        TooStrong,

        // Noms utilisés par le code
        none = None,
        /// <summary>
        /// The lowercase names reuse the values above, so missing equals Miss (1) and the two
        /// compare equal.
        /// </summary>
        missing = Miss,
        low = Weak,
        average = Average,
        nice = Beautiful,
        strong = Strong,
        veryStrong = TooStrong
    }
}
