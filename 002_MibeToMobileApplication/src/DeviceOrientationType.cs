/*
 * Byte-sized enumeration of portrait and landscape orientations, numbered from one.
 */
namespace MibeTo.Mobile.Application
{
    public enum DeviceOrientationType : byte
    {
        Portrait = 1,
        Landscape = 2,
    }
}
