/*
 * Byte-backed rack layouts with power-of-two values from 1 to 16. Default is 1, so a
 * default-initialised value is 0 and matches no named member.
 */
namespace MibeTo.Mobile.Framework
{
    public enum RackType : byte
    {
        Default = 1,
        HorizontalShiftOnFirstLine = 2,
        HorizontalShiftOnSecondLine = 4,
        VerticalShiftOnFirstLine = 8,
        VerticalShiftOnSecondLine = 16,

        // Noms utilisés par le code
        ClassicII = Default,
        /// <summary>
        /// Each group of three aliases maps to one base value: Horizontal, Superimposed2 and
        /// SerpentineFromLeft equal HorizontalShiftOnFirstLine (2).
        /// </summary>
        Horizontal = HorizontalShiftOnFirstLine,
        Superimposed2 = HorizontalShiftOnFirstLine,
        SerpentineFromLeft = HorizontalShiftOnFirstLine,
        Horizontal2 = HorizontalShiftOnSecondLine,
        Superimposed2I = HorizontalShiftOnSecondLine,
        SerpentineFromRight = HorizontalShiftOnSecondLine,
        /// <summary>
        /// Vertical, Superimposed4 and SerpentineFromTop equal VerticalShiftOnFirstLine (8), and
        /// the Vertical2 group equals 16.
        /// </summary>
        Vertical = VerticalShiftOnFirstLine,
        Superimposed4 = VerticalShiftOnFirstLine,
        SerpentineFromTop = VerticalShiftOnFirstLine,
        Vertical2 = VerticalShiftOnSecondLine,
        Superimposed4I = VerticalShiftOnSecondLine,
        SerpentineFromBottom = VerticalShiftOnSecondLine
    }

}
