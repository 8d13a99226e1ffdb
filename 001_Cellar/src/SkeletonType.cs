namespace MibeTo.Mobile.Framework
{
    /// <summary>
    /// Ordered scale from 1 (lightest) to 10 (heaviest), with 0 for none. It is cast from one byte
    /// in UpdateSync.SetNote.
    /// </summary>
    public enum SkeletonType
    {   
        None = 0,

        /// Extremement léger
        Fluet = 1,

        /// Très léger
        Thin = 2,

        /// Léger
        Narrow = 3,

        /// Elancé
        Slender = 4,

        /// Assez léger
        Light = 5,

        /// Moyen
        Packed = 6,

        /// Assez corsé et tannique
        Corpulent = 7,

        /// Corsé
        Robust = 8,

        /// Tannique
        Framed = 9,

        /// Très corsé et tannique
        Enormous = 10,

        // Noms utilisés par le code
        none = None,
        /// <summary>
        /// Lower-case aliases share the same values.
        /// </summary>
        veryThin = Fluet,
        thin = Thin,
        narrow = Narrow,
        slim = Slender,
        light = Light,
        full = Packed,
        obese = Corpulent,
        vigorous = Robust,
        framed = Framed,
        huge = Enormous

    }
}
