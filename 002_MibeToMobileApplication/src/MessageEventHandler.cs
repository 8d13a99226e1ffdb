/*
 * Delegate shape for handlers taking a sender and a MessageEventArgs.
 */
namespace MibeTo.Mobile.Application
{
    public delegate void MessageEventHandler(object sender, MessageEventArgs e);
}
