namespace MibeTo.Mobile.Framework
{
    /// <summary>
    /// Values 0 to 5 fit the byte base.
    /// </summary>
    public enum HarmonizeType : byte
    {
        None,

        /// ‘Pas du tout"
        Unbalanced,

        /// "Pas beaucoup"
        LittleBbalanced,

        /// "Plutôt bien"
        RatherBalancedWell,

        /// "Très bien"
        Balanced,

        /// "Parfaitement"
        Harmonious,

        // Noms utilisés par le code
        none = None,
        /// <summary>
        /// The lower-case names are aliases sharing the values of the members above, not extra
        /// values.
        /// </summary>
        unbalanced = Unbalanced,
        poorlyBalanced = LittleBbalanced,
        balanced = RatherBalancedWell,
        veryBalanced = Balanced,
        harmonius = Harmonious
    }
}
