/*
 * Contract for drawing one wine into a given rectangle on a Graphics surface.
 */
using System.Drawing;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
    public interface IWineRenderer
    {
        void Draw(Graphics g, Rectangle bounds, Wine wine);
    }
}
