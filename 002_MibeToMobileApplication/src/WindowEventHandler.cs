/*
 * Delegate shape for handlers taking a sender and a WindowEventArgs.
 */
namespace MibeTo.Mobile.Application
{
    public delegate void WindowEventHandler(object sender, WindowEventArgs e);
}
