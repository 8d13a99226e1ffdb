/*
 * Modal dialog window that can be handed a Rack to work on.
 */
using MibeTo.Mobile.Framework;
using MibeTo.Mobile.Application.Component;

namespace MibeTo.Mobile.Application
{
    public interface IAdminRackWindow : IDialogWindow
    {
        void SetWorkingRack(Rack rack);
    }
}
