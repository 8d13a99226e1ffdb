using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// The rack window interface
    /// </summary>
    public interface IRackWindow : IWindow
    {
        /// <summary>
        /// The rack itself
        /// </summary>
        Rack Rack { get; set; }

        /// <summary>
        /// Force a redraw of the whole window
        /// </summary>
        void Invalidate();

        /// <summary>
        /// Set the wine preview
        /// </summary>
        /// <param name="preview">The wine preview</param>
        void SetWinePreview(IWinePreview preview);
    }
}
