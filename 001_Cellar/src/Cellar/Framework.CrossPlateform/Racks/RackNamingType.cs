namespace MibeTo.Mobile.Framework
{
    public enum RackNamingType : byte
    {
        None = 1,
        BothLetter = 2,
        BothNumeric = 4,
        LetterOnXNumericOnY = 8,
        NumericOnXLetterOnY = 16
    }

}
