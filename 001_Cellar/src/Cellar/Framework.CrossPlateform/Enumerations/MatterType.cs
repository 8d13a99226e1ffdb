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

        none = None, missing = Miss, low = Weak, average = Average, nice = Beautiful, strong = Strong, veryStrong = TooStrong
    }
}
