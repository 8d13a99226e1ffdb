using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;

using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// Generique utilitaire class
    /// </summary>
    public class Utility
    {
        /// <summary>
        /// Messagebox title
        /// </summary>
        private const string MSG_TITLE = "MibeTo";

        /// <summary>
        /// Windows message
        /// </summary>
        private const int WM_SETREDRAW = 0x000B;
        
        /// <summary>
        /// Sipshowim flag
        /// </summary>
        private const uint SIPF_OFF = 0x00000000;
        
        /// <summary>
        /// Sipshowim flag
        /// </summary>
        private const uint SIPF_ON = 0x00000001;
        
        /// <summary>
        /// Default linecolor
        /// </summary>
        internal static Color LineColor;

        /// <summary>
        /// Available size
        /// </summary>
        internal static Size AvailableSize;

        /// <summary>
        /// coredll.dll is the Windows CE system library; each overload fixes how wParam and lParam
        /// are marshalled.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, int lParam);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, string lParam);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, string lParam);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, byte[] lParam);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, byte[] lParam);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern int DefWindowProc(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr GetCapture();

        [DllImport("CoreDll.DLL", SetLastError = true)]
        private static extern int CreateProcess(string imageName, string cmdLine, IntPtr lpProcessAttributes, IntPtr lpThreadAttributes, int boolInheritHandles, int dwCreationFlags, IntPtr lpEnvironment, IntPtr lpszCurrentDir, byte[] si, ProcessInfo pi);

        [DllImport("CoreDll.dll")]
        private static extern int GetLastError();

        /// <summary>
        /// Shows or hides the soft input panel; see SetSIPStatus.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern void SipShowIM(uint dwFlag);

        /// <summary>
        /// Scales a pixel offset to the screen density (96 dpi = unchanged)
        /// </summary>
        internal static int ScaleX(int x)
        {
            // Truncates toward zero, e.g. 10 at 192 dpi gives 20, and 10 at 131 dpi gives 13.
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                return (int)(x * g.DpiX / 96f);
        }

        internal static int ScaleY(int y)
        {
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                return (int)(y * g.DpiY / 96f);
        }

        /// <summary>
        /// Shows a warning message
        /// </summary>
        /// <param name="message">Message to display</param>
        public static void ShowWarningMessage(string message)
        {
            MessageBox.Show(message, MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Shows an information message
        /// </summary>
        /// <param name="message">Message to display</param>
        public static void ShowInformationMessage(string message)
        {
            MessageBox.Show(message, MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Retrieves handle of control
        /// </summary>
        /// <param name="ctl">The control</param>
        /// <returns>Handle of control</returns>
        public static IntPtr GetHandle(Control ctl)
        {
            // Taking the mouse capture makes the control the capture window, so GetCapture returns
            // its handle. The capture is released straight away, so any capture held before this
            // call is lost.
            ctl.Capture = true;
            IntPtr ptr = GetCapture();
            ctl.Capture = false;

            return ptr;
        }

        /// <summary>
        /// Disable redrawing of a combobox (avoid flickering)
        /// </summary>
        /// <param name="ctl">Combobox to disable (or enable) redrawing</param>
        /// <param name="bDisable">True to disable, otherwise false</param>
        public static void EnableDisableUpdates(Control ctl, bool bDisable)
        {
            // ListBox, ComboBox and Form are accepted; any other control throws
            // NotSupportedException.
            if(!(ctl is ListBox) && !(ctl is ComboBox) && !(ctl is Form))
                throw new NotSupportedException("Control must be either listbox or combobox");
            
            IntPtr hCombo= GetHandle(ctl);
            // WM_SETREDRAW with wParam 0 stops redrawing and 1 resumes it. Calls must be paired or
            // the control stays frozen.
            SendMessage(hCombo, WM_SETREDRAW, bDisable?0:1, 0);
        }

        /// <summary>
        /// Create a process
        /// </summary>
        /// <param name="ExeName">Image name</param>
        /// <param name="CmdLine">Command line</param>
        /// <param name="pi">Process information</param>
        /// <returns>True if the process was created</returns>
        internal static bool CreateProcess(string ExeName, string CmdLine, ProcessInfo pi)
        {
            //Create default security
            byte[] defaultSecurity = new byte[128];

            // The native call returns 0 on failure, which is reported as false.
            if (CreateProcess(ExeName, CmdLine, IntPtr.Zero, IntPtr.Zero, 0, 0, IntPtr.Zero, IntPtr.Zero, defaultSecurity, pi) == 0) return false;
            return true;
        }

        /// <summary>
        /// Create a process from a program file
        /// </summary>
        /// <param name="file">Image name</param>
        /// <returns>True if the process was created</returns>
        internal static bool CreateProcess(string file)
        {
            return CreateProcess(file, null, new ProcessInfo());
        }

        /// <summary>
        /// Pushes ILegend to combobox
        /// </summary>
        /// <param name="cb">Handle of combo</param>
        internal static void PushILegendToCombo(ComboBox cb, IApplication application)
        {
            // Item order fixes the indexes used by SelectILegend and GetLegend: 0 is Year and 11
            // is Color.
            cb.Items.Clear();
            cb.Items.Add("Année");
            cb.Items.Add("Apogée");
            cb.Items.Add("A boire");
            cb.Items.Add("Pays");
            cb.Items.Add("Région");
            cb.Items.Add("Cépage");
            cb.Items.Add("Appellation");
            cb.Items.Add("Catégorie");
            cb.Items.Add("Classement");
            cb.Items.Add("Bouteille");
            cb.Items.Add("Note");
            cb.Items.Add("Couleur");
        }

        /// <summary>
        /// Selects the current legend for the combobox
        /// </summary>
        /// <param name="cb">Handle of combo</param>
        /// <param name="legend">Legend for combo</param>
        internal static void SelectILegend(ComboBox cb, ILegend legend)
        {
            // A legend of any other type leaves the selection unchanged.
            if (legend is YearLegend)
            {
                cb.SelectedIndex = 0;
            }
            else if (legend is ApogeeLegend)
            {
                cb.SelectedIndex = 1;
            }
            else if (legend is ConsumeLegend)
            {
                cb.SelectedIndex = 2;
            }
            else if (legend is CountryLegend)
            {
                cb.SelectedIndex = 3;
            }
            else if (legend is AreaLegend)
            {
                cb.SelectedIndex = 4;
            }
            else if (legend is TypeOfWineLegend)
            {
                cb.SelectedIndex = 5;
            }
            else if (legend is AppellationLegend)
            {
                cb.SelectedIndex = 6;
            }
            else if (legend is CategoryLegend)
            {
                cb.SelectedIndex = 7;
            }
            else if (legend is ClassificationLegend)
            {
                cb.SelectedIndex = 8;
            }
            else if (legend is BottleTypeLegend)
            {
                cb.SelectedIndex = 9;
            }
            else if (legend is NoteLegend)
            {
                cb.SelectedIndex = 10;
            }
            else if (legend is ColorLegend)
            {
                cb.SelectedIndex = 11;
            }
        }

        /// <summary>
        /// Gets ILegend from combo
        /// </summary>
        /// <param name="cb">Handle of combo</param>
        /// <param name="value">Current cell value</param>
        /// <returns>ILegend</returns>
        internal static ILegend GetLegend(ComboBox cb, object value)
        {
            ILegend legend = null;
            // A leading "-" marks the opposite direction and is removed with Substring(1) before
            // parsing, e.g. "-1998" with index 0 gives YearLegend(1998) set to Opposite. A null
            // value throws here.
            DirectionType direction = GetDirection(value.ToString());

            if (cb.SelectedIndex == 0)
            {
                if (direction == DirectionType.Opposite)
                {
                    // Non-numeric text throws FormatException and values above 65535 throw
                    // OverflowException.
                    legend = new YearLegend(Convert.ToUInt16(value.ToString().Substring(1)));
                    ((DefaultLegend)legend).SetDirection(direction);
                }
                else
                {
                    legend = new YearLegend(Convert.ToUInt16(value));
                }
            }
            else if (cb.SelectedIndex == 1)
            {
                if (direction == DirectionType.Opposite)
                {
                    legend = new ApogeeLegend(Convert.ToUInt16(value.ToString().Substring(1)));
                    ((DefaultLegend)legend).SetDirection(direction);
                }
                else
                {
                    legend = new ApogeeLegend(Convert.ToUInt16(value));
                }
            }
            else if (cb.SelectedIndex == 2)
            {
                if (direction == DirectionType.Opposite)
                {
                    legend = new ConsumeLegend(Convert.ToUInt16(value.ToString().Substring(1)));
                    ((DefaultLegend)legend).SetDirection(direction);
                }
                else
                {
                    legend = new ConsumeLegend(Convert.ToUInt16(value));
                }
            }
            else if (cb.SelectedIndex == 3)
            {
                if (direction == DirectionType.Opposite)
                {
                    legend = new CountryLegend(value.ToString().Substring(1));
                    ((DefaultLegend)legend).SetDirection(direction);
                }
                else
                {
                    legend = new CountryLegend(value.ToString());
                }
            }
            else if (cb.SelectedIndex == 4)
            {
                if (direction == DirectionType.Opposite)
                {
                    legend = new AreaLegend(value.ToString().Substring(1));
                    ((DefaultLegend)legend).SetDirection(direction);
                }
                else
                {
                    legend = new AreaLegend(value.ToString());
                }
            }
            else if (cb.SelectedIndex == 5)
            {
                if (direction == DirectionType.Opposite)
                {
                    legend = new TypeOfWineLegend(value.ToString().Substring(1));
                    ((DefaultLegend)legend).SetDirection(direction);
                }
                else
                {
                    legend = new TypeOfWineLegend(value.ToString());
                }
            }
            else if (cb.SelectedIndex == 6)
            {
                if (direction == DirectionType.Opposite)
                {
                    legend = new AppellationLegend(value.ToString().Substring(1));
                    ((DefaultLegend)legend).SetDirection(direction);
                }
                else
                {
                    legend = new AppellationLegend(value.ToString());
                }
            }
            else if (cb.SelectedIndex == 7)
            {
                if (direction == DirectionType.Opposite)
                {
                    legend = new CategoryLegend(value.ToString().Substring(1));
                    ((DefaultLegend)legend).SetDirection(direction);
                }
                else
                {
                    legend = new CategoryLegend(value.ToString());
                }
            }
            else if (cb.SelectedIndex == 8)
            {
                if (direction == DirectionType.Opposite)
                {
                    legend = new ClassificationLegend(value.ToString().Substring(1));
                    ((DefaultLegend)legend).SetDirection(direction);
                }
                else
                {
                    legend = new ClassificationLegend(value.ToString());
                }
            }
            else if (cb.SelectedIndex == 9)
            {
                if (direction == DirectionType.Opposite)
                {
                    legend = new BottleTypeLegend(value.ToString().Substring(1));
                    ((DefaultLegend)legend).SetDirection(direction);
                }
                else
                {
                    legend = new BottleTypeLegend(value.ToString());
                }
            }
            else if (cb.SelectedIndex == 10)
            {
                if (direction == DirectionType.Opposite)
                {
                    // Note is a byte, so values above 255 throw OverflowException.
                    legend = new NoteLegend(Convert.ToByte(value.ToString().Substring(1)));
                    ((DefaultLegend)legend).SetDirection(direction);
                }
                else
                {
                    legend = new NoteLegend(Convert.ToByte(value.ToString()));
                }
            }
            else if (cb.SelectedIndex == 11)
            {
                if (direction == DirectionType.Opposite)
                {
                    legend = new ColorLegend(value.ToString().Substring(1));
                    ((DefaultLegend)legend).SetDirection(direction);
                }
                else
                {
                    legend = new ColorLegend(value.ToString());
                }
            }

            // Null when the selected index is -1 or above 11.
            return legend;
        }

        /// <summary>
        /// Gets DirectionType of indicated value
        /// </summary>
        /// <param name="value">Value to find type from</param>
        /// <returns>DirectionType</returns>
        internal static DirectionType GetDirection(string value)
        {
            DirectionType state = DirectionType.Default;

            // Null or empty input gives Default.
            if (value != null && value.Length > 0 && value.StartsWith("-"))
                state = DirectionType.Opposite;

            return state;
        }

        /// <summary>
        /// Selects rack type for combo
        /// </summary>
        /// <param name="cb">Handle of control</param>
        /// <param name="select">RackType to select</param>
        internal static void Select(ComboBox cb, RackType select)
        {
            // Indexes match the item order in PushRackType.
            if (select == RackType.Default)
            {
                cb.SelectedIndex = 0;
            }
            else if (select == RackType.Horizontal)
            {
                cb.SelectedIndex = 1;
            }
            else if (select == RackType.Horizontal2)
            {
                cb.SelectedIndex = 2;
            }
            else if (select == RackType.Vertical)
            {
                cb.SelectedIndex = 3;
            }
            else if (select == RackType.Vertical2)
            {
                cb.SelectedIndex = 4;
            }
        }

        /// <summary>
        /// Pushes rack types to the combobox
        /// </summary>
        /// <param name="cb">The combobox</param>
        internal static void PushRackType(ComboBox cb)
        {
            cb.Items.Clear();
            cb.Items.Add("Par défaut");
            cb.Items.Add("Décalage hor. à partir 1ere ligne");
            cb.Items.Add("Décalage hor. à partir 2eme ligne");
            cb.Items.Add("Décalage vert. à partir 1ere ligne");
            cb.Items.Add("Décalage vert. à partir 2eme ligne");
            cb.SelectedIndex = 0;
        }

        /// <summary>
        /// Gets rack type for selected index
        /// </summary>
        /// <param name="cb">The combobox</param>
        /// <returns>RackType</returns>
        internal static RackType GetRackType(ComboBox cb)
        {
            RackType type = RackType.Default;

            // Index 0, -1 or any value out of range maps to Default.
            if (cb.SelectedIndex == 1)
            {
                type = RackType.Horizontal;
            }
            else if (cb.SelectedIndex == 2)
            {
                type = RackType.Horizontal2;
            }
            else if (cb.SelectedIndex == 3)
            {
                type = RackType.Vertical;
            }
            else if (cb.SelectedIndex == 4)
            {
                type = RackType.Vertical2;
            }
            return type;
        }

        /// <summary>
        /// Pushes numbering types to the combobox
        /// </summary>
        /// <param name="cb">The combobox</param>
        internal static void PushNamingType(ComboBox cb)
        {
            // Item order must match GetNamingType and Select(ComboBox, RackNamingType).
            cb.Items.Clear();
            cb.Items.Add("Aucune");
            cb.Items.Add("Lettre en X et Y");
            cb.Items.Add("Chiffre en X et Y");
            cb.Items.Add("Chiffre en X et lettre en Y");
            cb.Items.Add("Chiffre en Y et lettre en X");
            cb.SelectedIndex = 0;
        }

        /// <summary>
        /// Gets naming type from combobox' selected index
        /// </summary>
        /// <param name="cb">The combobox</param>
        /// <returns>RackNamingType</returns>
        internal static RackNamingType GetNamingType(ComboBox cb)
        {
            RackNamingType type = RackNamingType.None;

            // Index 0, -1 or any value out of range maps to None.
            if (cb.SelectedIndex == 1)
            {
                type = RackNamingType.LetterXandLetterY;
            }
            else if (cb.SelectedIndex == 2)
            {
                type = RackNamingType.NumericXandNumericY;
            }
            else if (cb.SelectedIndex == 3)
            {
                type = RackNamingType.LetterYandNumericX;
            }
            else if (cb.SelectedIndex == 4)
            {
                type = RackNamingType.NumericXandLetterY;
            }
            return type;
        }

        /// <summary>
        /// Selects naming type to the combobox
        /// </summary>
        /// <param name="cb">The combobox</param>
        internal static void Select(ComboBox cb, RackNamingType select)
        {
            if (select == RackNamingType.None)
            {
                cb.SelectedIndex = 0;
            }
            else if (select == RackNamingType.LetterXandLetterY)
            {
                cb.SelectedIndex = 1;
            }
            else if (select == RackNamingType.NumericXandNumericY)
            {
                cb.SelectedIndex = 2;
            }
            else if (select == RackNamingType.LetterYandNumericX)
            {
                cb.SelectedIndex = 3;
            }
            else if (select == RackNamingType.NumericXandLetterY)
            {
                cb.SelectedIndex = 4;
            }
        }

        /// <summary>
        /// Adds default theme to the parent
        /// </summary>
        /// <param name="parent">Form parent</param>
        /// <param name="label">Label used for the title</param>
        internal static void ApplyTitleTheme(Form parent, Label label)
        {
            Line line = new Line();
            line.Size = new Size(parent.Width, 1);
            // The line sits 16 px below the label's top edge and spans the full parent width.
            line.Location = new Point(0, label.Location.Y + 16);
            line.BackColor = LineColor;
            parent.Controls.Add(line);
            line.BringToFront();
        }

        /// <summary>
        /// Adds default theme to the parent
        /// </summary>
        /// <param name="parent">Form parent</param>
        /// <param name="label">Label used for the title</param>
        internal static void ApplyTitleTheme(Control parent, Control label)
        {
            Line line = new Line();
            line.Size = new Size(parent.Width, 1);
            line.Location = new Point(0, label.Location.Y + 16);
            line.BackColor = LineColor;
            parent.Controls.Add(line);
            line.BringToFront();
        }

        /// <summary>
        /// Gets Line with default theme to the parent
        /// </summary>
        /// <param name="parent">Form parent</param>
        /// <param name="label">Label used for the title</param>
        internal static Line GetTitleTheme(Control parent, Control label)
        {
            // Not added to the parent; the parent is used only for its width, and the caller must
            // add the line.
            Line line = new Line();
            line.Size = new Size(parent.Width, 1);
            line.Location = new Point(0, label.Location.Y + 16);
            line.BackColor = LineColor;
            return line;
        }

        /// <summary>
        /// Gets Line with default theme to the parent
        /// </summary>
        /// <param name="parent">Form parent</param>
        /// <param name="label">Label used for the title</param>
        internal static Line AddTitleTheme(Control parent, Control label)
        {
            Line line = new Line();
            line.Size = new Size(parent.Width, 1);
            line.Location = new Point(0, label.Location.Y + 16);
            line.BackColor = LineColor;
            parent.Controls.Add(line);
            line.BringToFront();
            return line;
        }

        /// <summary>
        /// Gets default theme font
        /// </summary>
        /// <returns>Font</returns>
        internal static Font GetThemeFont()
        {
            // Each call returns a new Font that the caller owns and must dispose.
            return new Font("Arial", 8.25F, FontStyle.Bold);
        }

        /// <summary>
        /// Sets the control width to the given width
        /// </summary>
        /// <param name="ctl">Control to set the width to.</param>
        public static void SetControlWidth(Control ctl, int width)
        {
            if (ctl == null)
                return;

            // Width is assigned only when it differs, so an equal width causes no resize.
            if (ctl.Width != width)
            {
                ctl.Width = width;
            }
        }

        /// <summary>
        /// Sets the control width to the given width and invalidates the control
        /// </summary>
        /// <param name="ctl">Control to set the width to.</param>
        public static void SetControlWidthAndInvalidate(Control ctl, int width)
        {
            if (ctl == null)
                return;

            // Invalidated only when the width actually changed.
            if (ctl.Width != width)
            {
                ctl.Width = width;
                ctl.Invalidate();
            }
        }

        /// <summary>
        /// Gets default theme font
        /// </summary>
        /// <returns>Font</returns>
        internal static Font GetThemeFontRegular()
        {
            return new Font("Arial", 8.25F, FontStyle.Regular);
        }

        /// <summary>
        /// Gets default theme font
        /// </summary>
        /// <returns>Font</returns>
        internal static Font GetThemeFontStrikeout()
        {
            return new Font("Arial", 8.25F, FontStyle.Strikeout);
        }

        /// <summary>
        /// Gets underlined theme font
        /// </summary>
        /// <returns>Font</returns>
        internal static Font GetThemeFontUnderline()
        {
            return new Font("Arial", 8.25F, FontStyle.Underline);
        }

        /// <summary>
        /// Gets forecolor
        /// </summary>
        /// <returns>Color</returns>
        internal static Color GetForeColor()
        {
            return Color.DarkBlue;
        }

        /// <summary>
        /// Pushes bottles to the combobox
        /// </summary>
        /// <param name="cellar">The cellar</param>
        /// <param name="cb">The combobox</param>
        /// <param name="type">The object type to view</param>
        /// <param name="selected">Current selection (if any is vali)</param>
        internal static void PushBaseItems(Cellar cellar, ComboBox cb, ObjectType type, BaseObject selected)
        {
            // Same as the five-argument overload, without the leading empty item.
            PushBaseItems(cellar, cb, type, selected, false);
        }

        /// <summary>
        /// Selects a certain base object from combobox
        /// </summary>
        /// <param name="cb">Handle of combo</param>
        /// <param name="selected">Hanle of item</param>
        internal static void SelectBaseObject(ComboBox cb, BaseObject selected)
        {
            for (int i = 0; i < cb.Items.Count; i++)
            {
                // Matched by reference identity; with no match the current selection is kept.
                if (object.ReferenceEquals(cb.Items[i], selected))
                {
                    cb.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Pushes bottles to the combobox
        /// </summary>
        /// <param name="cellar">The cellar</param>
        /// <param name="cb">The combobox</param>
        /// <param name="type">The object type to view</param>
        /// <param name="selected">Current selection (if any is vali)</param>
        internal static void PushBaseItems(Cellar cellar, ComboBox cb, ObjectType type, BaseObject selected, bool addNullItem)
        {
            // Redraw is off while the list is rebuilt and turned back on at the end.
            EnableDisableUpdates(cb, true);
            cb.Items.Clear();
            ObjectCollection bottles = cellar.GetCollection((ushort)type);
            // Sorted before filling, so the combo follows the collection's sort order.
            bottles.Sort();

            for (int i = 0; i < bottles.Count; i++)
            {
                cb.Items.Add(bottles[i]);

                // Selection is by reference identity, not by SystemUID.
                if (object.ReferenceEquals(bottles[i], selected))
                {
                    cb.SelectedIndex = i;
                }
            }
            if (addNullItem)
            {
                // Inserting at 0 moves every item down by one, so the selection is looked up again
                // by reference.
                cb.Items.Insert(0, NullItem.Empty);
                SelectBaseObject(cb, selected);
            }
            if (cb.SelectedIndex == -1)
            {
                // Without the empty item, an unmatched selection leaves nothing selected.
                if (addNullItem)
                    cb.SelectedIndex = 0;
            }
            bottles = null;
            EnableDisableUpdates(cb, false);
        }

        /// <summary>
        /// Pushes color type to the combobox
        /// </summary>
        /// <param name="cb">The combobox</param>
        /// <param name="color">ColorType to set to the combobox</param>
        internal static void PushColorType(ComboBox cb, ColorType color)
        {
            // DropDownList stops free text. Item order must match Select(ComboBox, ColorType) and
            // GetColorType.
            cb.DropDownStyle = ComboBoxStyle.DropDownList;
            cb.Items.Clear();
            cb.Items.Add("Rouge");
            cb.Items.Add("Blanc");
            cb.Items.Add("Rosé");
            cb.Items.Add("Champagne");
            cb.Items.Add("Liquoreux");
            cb.Items.Add("Autres");
            // Defaults to Red; Red needs no branch because index 0 is already set.
            cb.SelectedIndex = 0;

            if (color == ColorType.White)
            {
                cb.SelectedIndex = 1;
            }
            else if (color == ColorType.Rosé)
            {
                cb.SelectedIndex = 2;
            }
            else if (color == ColorType.Champagne)
            {
                cb.SelectedIndex = 3;
            }
            else if (color == ColorType.Liqueur)
            {
                cb.SelectedIndex = 4;
            }
            else if (color == ColorType.Others)
            {
                cb.SelectedIndex = 5;
            }
        }

        /// <summary>
        /// Selects ColorType item to combo
        /// </summary>
        /// <param name="cb">Handle of control</param>
        /// <param name="color">The color to set</param>
        internal static void Select(ComboBox cb, ColorType color)
        {
            if (color == ColorType.Red)
            {
                cb.SelectedIndex = 0;
            }
            else if (color == ColorType.White)
            {
                cb.SelectedIndex = 1;
            }
            else if (color == ColorType.Rosé)
            {
                cb.SelectedIndex = 2;
            }
            else if (color == ColorType.Champagne)
            {
                cb.SelectedIndex = 3;
            }
            else if (color == ColorType.Liqueur)
            {
                cb.SelectedIndex = 4;
            }
            else if (color == ColorType.Others)
            {
                cb.SelectedIndex = 5;
            }
        }

        /// <summary>
        /// Gets color type for selected index
        /// </summary>
        /// <param name="cb">The combobox</param>
        /// <returns>ColorType</returns>
        internal static ColorType GetColorType(ComboBox cb)
        {
            // Index -1, 5 or any value out of range maps to Others.
            ColorType color = ColorType.Others;

            if (cb.SelectedIndex == 0)
            {
                color = ColorType.Red;
            }
            else if (cb.SelectedIndex == 1)
            {
                color = ColorType.White;
            }
            else if (cb.SelectedIndex == 2)
            {
                color = ColorType.Rosé;
            }
            else if (cb.SelectedIndex == 3)
            {
                color = ColorType.Champagne;
            }
            else if (cb.SelectedIndex == 4)
            {
                color = ColorType.Liqueur;
            }
            return color;
        }

        /// <summary>
        /// Converts a string to value
        /// </summary>
        /// <param name="source">The string</param>
        /// <param name="defaultValue">Returns this value if string cannot be converted</param>
        /// <returns>byte</returns>
        internal static byte TryParse(string source, byte defaultValue)
        {
            byte retVal = defaultValue;

            try
            {
                // Uses NumberStyles.Any with the current culture. Any exception, including null
                // input or a value over 255, returns the default.
                retVal = byte.Parse(source, System.Globalization.NumberStyles.Any);
            }
            catch
            {
            }
            return retVal;
        }

        /// <summary>
        /// Converts a string to value
        /// </summary>
        /// <param name="source">The string</param>
        /// <param name="defaultValue">Returns this value if string cannot be converted</param>
        /// <returns>float</returns>
        internal static float TryParse(string source, float defaultValue)
        {
            float retVal = defaultValue;

            try
            {
                // Spaces are removed and a comma becomes a dot before invariant parsing, e.g. "1
                // 234,5" gives 1234.5. "1,234.5" becomes "1.234.5", fails and returns the default.
                // Null input also returns the default.
                source = source.Replace(" ", "");
                source = source.Replace(",", ".");
                retVal = float.Parse(source, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
            }
            return retVal;
        }

        /// <summary>
        /// Converts a string to value
        /// </summary>
        /// <param name="source">The string</param>
        /// <param name="defaultValue">Returns this value if string cannot be converted</param>
        /// <returns>int</returns>
        internal static int TryParse(string source, int defaultValue)
        {
            int retVal = defaultValue;

            try
            {
                // Invariant culture with integer style only, so "12.0" or "1 000" return the
                // default.
                retVal = int.Parse(source, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
            }
            return retVal;
        }

        /// <summary>
        /// Converts a string to value
        /// </summary>
        /// <param name="source">The string</param>
        /// <param name="defaultValue">Returns this value if string cannot be converted</param>
        /// <returns>ushort</returns>
        internal static ushort TryParse(string source, ushort defaultValue)
        {
            ushort retVal = defaultValue;

            try
            {
                // NumberStyles.Any with the current culture. Negative values or values above 65535
                // return the default.
                retVal = ushort.Parse(source, System.Globalization.NumberStyles.Any);
            }
            catch
            {
            }
            return retVal;            
        }

        /// <summary>
        /// Converts a string to value
        /// </summary>
        /// <param name="source">The string</param>
        /// <param name="defaultValue">Returns this value if string cannot be converted</param>
        /// <returns>DateTime</returns>
        internal static DateTime TryParse(string source, DateTime defaultValue)
        {
            DateTime retVal = defaultValue;

            try
            {
                // Parsed with the current culture's date format.
                retVal = DateTime.Parse(source);
            }
            catch
            {
            }
            return retVal;            
        }

        /// <summary>
        /// Gets the item size for the sizemode
        /// </summary>
        /// <param name="sizeMode">Used to retrieve the size within the modes</param>
        /// <returns>Size representing the size</returns>
        internal static Size GetItemSize(RackSizeMode sizeMode)
        {
            // Small is 15 px, Large is 30 px, and Normal or any other mode is 20 px.
            if (sizeMode == RackSizeMode.Small)
            {
                return new Size(15, 15);
            }
            else if (sizeMode == RackSizeMode.Large)
            {
                return new Size(30, 30);
            }
            else
            {
                return new Size(20, 20);
            }
        }

        /// <summary>
        /// Gets the color associated to a wine, shown in the rack in the application
        /// </summary>
        /// <param name="w">Wine to get color from</param>
        /// <returns>Color</returns>
        internal static Color GetWineColor(Wine w)
        {
            // Color.Empty is returned for a colour type not listed here.
            Color color = Color.Empty;

            if (w.WineColor == ColorType.Others)
            {
                color = Color.FromArgb(1, 223, 0);
            }
            else if (w.WineColor == ColorType.Red)
            {
                color = Color.FromArgb(182, 39, 39);
            }
            else if (w.WineColor == ColorType.White)
            {
                color = Color.FromArgb(233, 239, 121);                
            }
            else if (w.WineColor == ColorType.Rosé)
            {
                color = Color.FromArgb(247, 151, 151);
            }
            else if (w.WineColor == ColorType.Champagne)
            {
                color = Color.Orange;
            }
            else if (w.WineColor == ColorType.Liqueur)
            {
                color = Color.FromArgb(193, 128, 233);
            }

            return color;
        }

        /// <summary>
        /// Formats string with args
        /// </summary>
        /// <param name="text">Text to format</param>
        /// <param name="args">Arguments</param>
        /// <returns>Formatted string</returns>
        internal static string Format(string text, params string[] args)
        {
            // Plain text replacement for {0}, {1} and so on. Format specifiers such as {0:N} are
            // not handled, and placeholders without an argument stay in the text. Replacement runs
            // in order, so "{1}" inside args[0] is replaced by args[1] afterwards. For example,
            // Format("{0} de {1}", "3", "5") gives "3 de 5".
            string format = text;

            if (args != null)
            {
                for (int i = 0; i < args.Length; i++)
                {
                    format = format.Replace("{" + i.ToString() + "}", args[i]);
                }
            }
            return format;
        }

        /// <summary>
        /// Enable or disable sip
        /// </summary>
        /// <param name="enabled">true to enable, all others will disable the sip</param>
        internal static void SetSIPStatus(bool enabled)
        {
            // Shows the input panel when true and hides it otherwise.
            if (enabled)
            {
                SipShowIM(SIPF_ON);
            }
            else
            {
                SipShowIM(SIPF_OFF);
            }
        }
    }
}
