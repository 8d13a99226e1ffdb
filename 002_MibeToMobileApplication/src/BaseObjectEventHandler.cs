/*
 * Delegate type for events that pass a sender and BaseObjectEventArgs.
 */
using System;

namespace MibeTo.Mobile.Application
{
    public delegate void BaseObjectEventHandler(Object sender, BaseObjectEventArgs e);
}
