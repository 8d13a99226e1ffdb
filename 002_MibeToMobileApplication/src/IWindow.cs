using System;

namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// Provides an accessor to a window of the application.
    /// </summary>
    public interface IWindow
    {
        /// <summary>
        /// This event occurs when the window receives focus.
        /// </summary>
        event EventHandler Activate;

        /// <summary>
        /// This event occurs when the window is loaded. This event permits
        /// initiation of the data display of the window is put as part of this
        /// event handler.
        /// </summary>
        event EventHandler Load;

        /// <summary>
        /// Windows may support closing by their host application. This event occurs when
        /// the window is closing.
        /// </summary>
        event EventHandler _Close;

        /// <summary>
        /// This event occurs when the window is to have it set of commands changed. 
        /// </summary>
        event EventHandler CommandChange;

        /// <summary>
        /// Type of window.
        /// </summary>
        WindowType Type { get; }

        /// <summary>
        /// Parent application for the window.
        /// </summary>
        IApplication Application { get; }

        /// <summary>
        /// Display the window, should block until the window itself is ready
        /// to be closed.
        /// </summary>
        void Show();

        /// <summary>
        /// Close the window
        /// </summary>
        void Close();

        /// <summary>
        /// Retrieve the window caption
        /// </summary>
        string Caption { get; }

        /// <summary>
        /// Perform command for the window.
        /// </summary>
        void OnCommand(byte command);

        /// <summary>
        /// Retrieve the list of commands for this window
        /// </summary>
        WindowCommand[] GetCommands();
    }
}
