/*
 * Holds a mouse position as two public integer fields, x and y.
 */
namespace MibeTo.Mobile.Application.Component
{
    public struct MousePositionXY
    {
        public int x;
        public int y;
    }
}
