/*
 * Child dialog kinds passed to IWineWindow.ShowChildDialog, numbered zero to two.
 */
namespace MibeTo.Mobile.Application
{
    public enum WineChildWindowType
    {
        RackItems = 0,
        PurchaseSales = 1,
        Notes = 2
    }
}
