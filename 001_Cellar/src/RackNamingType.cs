/*
 * Byte-backed rack naming modes with distinct power-of-two values from 1 to 16, and each later
 * name aliases one of them; None is 1, so a default-initialised value is 0 and matches no member.
 */
namespace MibeTo.Mobile.Framework
{
    public enum RackNamingType : byte
    {
        None = 1,
        BothLetter = 2,
        BothNumeric = 4,
        LetterOnXNumericOnY = 8,
        NumericOnXLetterOnY = 16,

        // Noms utilisés par le code
        Aa = BothLetter,
        LetterXandLetterY = BothLetter,
        LeftToRight = BothLetter,
        II = BothNumeric,
        NumericXandNumericY = BothNumeric,
        BottomToTop = BothNumeric,
        AI = NumericOnXLetterOnY,
        LetterYandNumericX = NumericOnXLetterOnY,
        RightToLeft = NumericOnXLetterOnY,
        I = LetterOnXNumericOnY,
        NumericXandLetterY = LetterOnXNumericOnY,
        TopToBottom = LetterOnXNumericOnY
    }

}
