using System;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// The window provides a high level presentation of a wine.
    /// </summary>
    public interface IWineWindow : IWindow
    {
        /// <summary>
        /// The wine to expose onto the window.
        /// </summary>
        Wine Wine { get; }

        /// <summary>
        /// Force an save onto the window.
        /// </summary>
        void Save();

        /// <summary>
        /// The wine window can display multiple tab pages to expose various
        /// type of informations about the wine.
        /// </summary>
        TabPageType TabPage { get; set; }

        /// <summary>
        /// Calling this function, asks to the wine window to display a specific
        /// child dialog. The list of child dialogs is available from the enum
        /// WineChildWindowType.
        /// </summary>
        /// <param name="type">Type of dialog</param>
        void ShowChildDialog(WineChildWindowType type);
    }
}
