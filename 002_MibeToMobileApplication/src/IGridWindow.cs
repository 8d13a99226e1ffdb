/*
 * Window that exposes a wine DataTable and a dialog to personalize it.
 */
using MibeTo.Mobile.Framework;
using System.Data;

namespace MibeTo.Mobile.Application
{
    public interface IGridWindow : IWindow
    {
        DataTable Wines { get; set; }
        void ShowPersonalizeDialog();
    }
}
