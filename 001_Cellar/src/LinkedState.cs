/*
 * Byte-backed state with two values: None is 0 and Change is 1.
 */
namespace MibeTo.Mobile.Framework
{
    public enum LinkedState : byte
    {
        None,
        Change
    }
}
