/*
 * Declares the services an application gives its windows: the active cellar, device manager,
 * legends, settings, recent files, commands and window lookup. It also raises lifecycle events for
 * opening and closing a cellar, read-only changes, startup, shutdown, window activation and SIP
 * changes.
 */
using System;
using MibeTo.Mobile.Framework;
using System.Windows.Forms;

namespace MibeTo.Mobile.Application
{
    public interface IApplication
    {
        ICellarRenderer CreateCellarRenderer();

        Cellar ActiveCellar
        {
            get;
        }

        IDeviceManager DeviceManager
        {
            get;
        }

        void Start(string workingDirectory);
        string Path { get; }
        void Quit();
        LegendManager Legends
        {
            get;
        }
        /// <summary>
        /// WineWindow calls Animate before a long step and StopAnimate after it, so the two are
        /// used as a pair.
        /// </summary>
        void StopAnimate();
        void Animate(AnimationType animation);
        /// <summary>
        /// WineWindow passes true before slow work and false once it is done.
        /// </summary>
        void SetCursor(bool waitCursor);
        DialogResult ShowMessage(string message,
                MessageBoxIcon icon, MessageBoxButtons buttons);
        void Open(string path);
        void Close();
        void SetMainWindowText(string text);

        IWindow ActiveWindow
        {
            get;
        }

        event WindowEventHandler ActivateWindow;

        event EventHandler OpenCellar;

        event EventHandler ReadOnlyChange;
        event EventHandler CloseCellar;
        event EventHandler ApplicationStartUp;
        event EventHandler ApplicationShutDown;

        /// <summary>
        /// WineWindow handles SipEnabledChanged by recomputing how tall its pages are.
        /// </summary>
        bool SipEnabled
        {
            get;
            set;
        }

        event EventHandler SipEnabledChanged;

        IWindow GetWindow(WindowType windowType, params object[] args);

        WindowsCollection Windows
        {
            get;
        }

        ApplicationSettings AppSettings
        {
            get;
        }

        RecentFileCollection RecentFiles
        {
            get;
        }

        CommandManager Commands
        {
            get;
        }

        void WriteDebug(string message);

        System.Drawing.Rectangle GetSIPInfo();
    }
}
