/*
 * Declares a window type that adds no members to IDialogWindow.
 */
namespace MibeTo.Mobile.Application
{
    public interface IAdminListWindow : IDialogWindow
    {
    }
}
