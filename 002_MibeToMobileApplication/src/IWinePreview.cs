using System.Drawing;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// The rack preview interface.
    /// </summary>
    public interface IWinePreview
    {
        /// <summary>
        /// Retrieve the preview size
        /// </summary>
        Size GetSize();

        /// <summary>
        /// Draw a rack item
        /// </summary>
        void Draw(Graphics graphics, RackItem item);

        /// <summary>
        /// Retrieve the name
        /// </summary>
        string GetName();
    }
}
