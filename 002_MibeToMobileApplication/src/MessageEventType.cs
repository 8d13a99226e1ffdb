/*
 * Message severity levels with explicit values one through three, from Information to Error.
 */
namespace MibeTo.Mobile.Application
{
    public enum MessageEventType
    {
        Information = 0x0001,
        Warning = 0x0002,
        Error = 0x0003,
    }
}
