namespace MibeTo.Mobile.Framework
{
    public enum RackType : byte
    {
        Default = 1,
        HorizontalShiftOnFirstLine = 2,
        HorizontalShiftOnSecondLine = 4,
        VerticalShiftOnFirstLine = 8,
        VerticalShiftOnSecondLine = 16
    }

}
