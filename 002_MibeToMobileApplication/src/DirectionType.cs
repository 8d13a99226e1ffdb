namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// Equal shares the value 0 with Default, so the two cannot be told apart at run time.
    /// </summary>
    public enum DirectionType
    {
        Default = 0,
        Opposite = 1,

        // Noms utilisés par le code
        Equal = Default,
    }
}
