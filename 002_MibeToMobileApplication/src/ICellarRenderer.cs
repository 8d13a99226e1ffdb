using System;
using System.Windows.Forms;
using System.Drawing;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// Classes qui savent dessiner un rangement portent cette interface.
    /// </summary>
    public interface ICellarRenderer : ICloneable
    {
        RackItem GetItemAt(Point p);
        /// <summary>
        /// All drawing state arrives as arguments on each call.
        /// </summary>
        void Draw(Graphics g, Rectangle bounds, Rack rack, Wine activeWine,
                LegendCollection legends, RendererMode mode, RackSizeMode sizeMode);
        Size GetPreferredSize(Rack rack, RackSizeMode rackSizeMode);
        string GetName();
    }
}
