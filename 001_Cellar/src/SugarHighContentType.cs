namespace MibeTo.Mobile.Framework
{
    public enum SugarHighContentType : byte
    {   
        /// <summary>
        /// Numbering starts at 1, so default(SugarHighContentType), which is 0, matches no named
        /// member.
        /// </summary>
        Undefine = 1,

        /// Très moelleux
        Gross,

        /// Moelleux
        Marrowy,

        /// Sec
        Dryness,

        /// Demi-sec
        MediumDry
    }
}
