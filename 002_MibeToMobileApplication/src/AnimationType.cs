/*
 * Identifiers for the busy, open, search, build and save animations.
 */
namespace MibeTo.Mobile.Application
{
    public enum AnimationType
    {
        Busy = 1,
        Open = 2,
        Search = 3,
        Build = 4,
        Save = 5,
    }
}
