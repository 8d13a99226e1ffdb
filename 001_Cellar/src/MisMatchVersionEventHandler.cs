/*
 * Event handler type that takes a sender and MisMatchVersionEventArgs and returns nothing.
 */
namespace MibeTo.Mobile.Framework
{
    public delegate void MisMatchVersionEventHandler(object sender, MisMatchVersionEventArgs e);
}
