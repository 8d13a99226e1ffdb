/*
 * Delegate that takes a single object array and returns nothing.
 */
namespace MibeTo.Mobile.Application
{
    public delegate void MethodCallInvoker(object[] o);
}
