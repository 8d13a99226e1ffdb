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
