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
        Intense
    }
}
