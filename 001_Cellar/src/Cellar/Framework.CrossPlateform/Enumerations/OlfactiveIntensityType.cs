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
        Intense
    }
}
