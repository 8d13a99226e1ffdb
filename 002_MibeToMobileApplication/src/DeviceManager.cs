/*
 * Gives the application the device screen size and per-control layout bounds. The screen size
 * comes from GetSystemMetrics in coredll.dll and is cached until OnScreenSizeChanged clears it,
 * and ScreenSizeSupported compares it against the single listed size. Layout bounds live in a
 * ControlInfoCollection filled by parsing a text file named after a screen size, with one "id =
 * width;height;x;y" line per control. The SetControl methods then copy the stored bounds onto
 * forms controls by id.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// Summary description for DeviceManager.
    /// </summary>
    public sealed class DeviceManager : IDeviceManager
    {
        #region Statiques methods

        /// <summary>
        /// Index values for GetSystemMetrics that select the primary screen width and height in
        /// pixels.
        /// </summary>
        private const int SM_CXSCREEN = 0;
        private const int SM_CYSCREEN = 1;

        [DllImport("coredll.dll", EntryPoint = "GetSystemMetrics", SetLastError = true)]
        private static extern int GetSystemMetrics(int nIndex);

        /// <summary>
        /// Queries the device on every call, whereas the ScreenSize property returns the cached
        /// value.
        /// </summary>
        public static Size GetScreenSize()
        {
            return new Size(GetSystemMetrics(SM_CXSCREEN), GetSystemMetrics(SM_CYSCREEN));
        }
        #endregion

        private const string EQUAL_TOKEN = "=";
        private const char SEPARATOR = ';';

        private ControlInfoCollection controls = new ControlInfoCollection();
        private IApplication application;
        private Size currentScreenSize = Size.Empty;
        private static Size[] screens = new Size[] { new Size(240, 320) }; // écran portrait du Pocket PC (le mode paysage n'est pas supporté)
        private static Size defaultSize;

        #region Constructors

        public DeviceManager(IApplication app)
        {
            if (app == null)
                throw new ArgumentNullException("app");

            application = app;
        }
        #endregion

        public IApplication Application
        {
            get { return application; }
        }

        #region Control Dimmensions

        internal ControlInfoCollection Controls
        {
            get { return controls; }
        }

        /// <summary>
        /// An id with no entry, including a null id, leaves the control unchanged.
        /// </summary>
        public void SetControlBounds(Control ctl, string id)
        {
            ControlInfo ci = controls[id];
            if (ci != null)
                ci.SetBounds(ctl);
        }

        public void SetControlSize(Control ctl, string id)
        {
            ControlInfo ci = controls[id];
            if (ci != null)
                ci.SetSize(ctl);
        }

        public void SetControlLocation(Control ctl, string id)
        {
            ControlInfo ci = controls[id];
            if (ci != null)
                ci.SetLocation(ctl);
        }
        #endregion

        #region Screens methods

        public bool ScreenSizeSupported
        {
            get
            {
                Size theSize = GetScreenSize();

                // Both dimensions must match exactly, so a 320x240 screen is not supported even
                // though it has the same pixel count as 240x320.
                for (int i = 0; i < screens.Length; i++)
                {
                    if (theSize == screens[i])
                        return true;
                }
                return false;
            }
        }

        public void Load()
        {
        }

        private void Load(Size theSize)
        {
            // The file name is width-height.txt, for example 240-320.txt for a 240x320 screen. If
            // the resulting file is absent, nothing is loaded and existing entries remain.
            string path = theSize.Width.ToString() + "-" + theSize.Height.ToString() + ".txt";
            path = this.Application.Path + "Devices\\" + path;
            path = @"\Carnet\Devices\" + path;
            if (!File.Exists(path))
                return;

            Stream stream = File.OpenRead(path);
            if (stream != null)
            {
                StreamReader reader = new StreamReader(stream, Encoding.Default);
                if (reader != null)
                {
                    string line = null;
                    try
                    {
                        while ((line = reader.ReadLine()) != null)
                        {
                            // Empty lines and lines whose first character is '#' are skipped. The
                            // '#' test runs before Trim, so a comment with leading spaces still
                            // reaches ParseString, which drops it unless it holds '=' and four
                            // fields.
                            if (line != null && line != String.Empty && !line.StartsWith("#"))
                            {
                                line = line.Trim();
                                ParseString(line);
                            }
                        }
                    }
                    finally
                    {
                        // Closing the reader in finally still happens when ParseString throws on a
                        // malformed number.
                        reader.Close();
                    }
                }
                stream.Close();
            }
        }

        private void ParseString(string line)
        {
            // For example, "btnOk = 60;20;10;280" splits at the first '=' into id "btnOk" and dims
            // "60;20;10;280", giving width 60, height 20, x 10 and y 280. A line with no '=', or
            // with '=' as its last character, is ignored.
            int index = line.IndexOf(EQUAL_TOKEN);
            if (index > -1 && index + 1 < line.Length)
            {
                string id = line.Substring(0, index).Trim();
                string dims = line.Substring(index + 1).Trim();

                string[] values = dims.Split(SEPARATOR);
                // Any other field count is ignored. A non-numeric field makes Convert.ToInt32
                // throw, which ends the load.
                if (values != null && values.Length == 4)
                {
                    ControlInfo ci = new ControlInfo(id, Convert.ToInt32(values[0]), Convert.ToInt32(values[1]), Convert.ToInt32(values[2]), Convert.ToInt32(values[3]));
                    controls.Add(ci);
                }
            }
        }

        /// <summary>
        /// Screen Size Changed Event handler.
        /// </summary>
        public event EventHandler ScreenSizeChanged;

        internal void OnScreenSizeChanged()
        {
            // Clearing the cache before raising the event means handlers that read ScreenSize get
            // the new size.
            currentScreenSize = Size.Empty;

            if (ScreenSizeChanged != null)
            {
                ScreenSizeChanged(this, EventArgs.Empty);
            }
        }

        public Size ScreenSize
        {
            get
            {
                if (currentScreenSize == Size.Empty)
                {
                    currentScreenSize = GetScreenSize();
                }
                return currentScreenSize;
            }
        }

        #endregion
    }
}
