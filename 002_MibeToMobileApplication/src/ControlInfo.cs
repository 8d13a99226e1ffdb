/*
 * Holds the fixed bounds for one control id and copies them onto a Windows Forms control as a
 * location, a size or full bounds. Values are fixed at construction, and IsValid decides whether a
 * collection keeps the entry.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// Summary description for ControlInfo.
    /// </summary>
    public sealed class ControlInfo
    {
        private string id = String.Empty;
        private int height = 0;
        private int width = 0;
        private int x = 0;
        private int y = 0;

        /// <summary>
        /// Width comes before height, and both come before the position. For example,
        /// ControlInfo("ok", 60, 20, 10, 280) gives a 60x20 control at (10, 280).
        /// </summary>
        public ControlInfo(string id, int width, int height, int x, int y)
        {
            this.id = id;
            this.width = width;
            this.height = height;
            this.x = x;
            this.y = y;
        }

        public string Id
        {
            get { return id; }
        }

        public int Height
        {
            get { return height; }
        }

        public int Width
        {
            get { return width; }
        }

        public int X
        {
            get { return x; }
        }

        public int Y
        {
            get { return y; }
        }

        public void SetLocation(Control ctl)
        {
            if (ctl == null)
                throw new ArgumentNullException("control");

            ctl.Location = new Point(x,y);
        }

        public void SetSize(Control ctl)
        {
            if (ctl == null)
                throw new ArgumentNullException("control");

            ctl.Size = new Size(width, height);
        }

        /// <summary>
        /// Sets location and size in one assignment. For example, x 10, y 280, width 60 and height
        /// 20 give the rectangle from (10, 280) to (70, 300).
        /// </summary>
        public void SetBounds(Control ctl)
        {
            if (ctl == null)
                throw new ArgumentNullException("control");

            ctl.Bounds = new Rectangle(x, y, width, height);
        }

        /// <summary>
        /// A null or empty id is invalid, and ControlInfoCollection.Add drops such entries without
        /// raising an error.
        /// </summary>
        public bool IsValid()
        {
            return (id != null && id != String.Empty);
        }
    }
}
