namespace MibeTo.Mobile.Application
{
    public enum DirectionType
    {
        Default = 0,
        Opposite = 1,
        Equal = Default,
    }
}
