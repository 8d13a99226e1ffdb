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
        TooStrong
    }
}
