/*
 * Base class for wine previews that keeps a display name and a fixed pixel size, and gives
 * subclasses a regular 8.25 pt Tahoma font. Draw paints nothing here, and subclasses override it
 * to render a RackItem.
 */
using System.Drawing;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// Summary description for DefaultWinePreview.
    /// </summary>
    public partial class DefaultWinePreview : IWinePreview
    {
        private string m_name;
        private Size m_size;

        protected Font Font;

        /// <summary>
        /// The constructor is protected, so only subclasses create previews, each passing its own
        /// name and dimensions.
        /// </summary>
        protected DefaultWinePreview(string name, int width, int height)
        {
            m_name = name;
            m_size = new Size(width, height);
            Font = new Font("Tahoma", 8.25f, FontStyle.Regular);
        }

        #region IWinePreview Membres

        public Size GetSize()
        {
            return m_size;
        }

        public virtual void Draw(Graphics graphics, RackItem item)
        {
        }

        public virtual string GetName()
        {
            return m_name;
        }

        #endregion
    }
}
