/*
 * Byte-backed window commands: None is zero and each later member counts up by one, so Save is 1
 * and Delete is 15.
 */
namespace MibeTo.Mobile.Application
{
    public enum WindowCommandType : byte
    {
        None = 0,
        Save,
        Open,
        NewWine,
        Administration,
        MyCellar,
        NewCellar, 
        Refresh, 
        ZeroBottle,
        GridPersonalize,
        MenuItems,
        ZoomZoom,
        Tab,
        AdminRack,
        Help,
        Delete,
    }
}
