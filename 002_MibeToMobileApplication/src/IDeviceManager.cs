using System;
using System.Windows.Forms;
using MibeTo.Mobile.Framework;
using System.Drawing;

namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// Classe d'abstraction des différences entre l'api full framework et le compact framework.
    /// </summary>
    public interface IDeviceManager
    {
        void SetControlBounds(Control ctl, string id);
        void SetControlSize(Control ctl, string id);
        void SetControlLocation(Control ctl, string id);

        bool ScreenSizeSupported
        {
            get;
        }

        void Load();

        /// <summary>
        /// HomeWindow and AdminLegendPage re-run their layout on this event. AdminLegendPage
        /// detaches when it closes.
        /// </summary>
        event EventHandler ScreenSizeChanged;

        Size ScreenSize
        {
            get;
        }
    }
}
