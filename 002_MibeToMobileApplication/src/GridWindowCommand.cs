/*
 * Opens the grid window for the active cellar, or shows a warning instead when no cellar is open.
 */
namespace MibeTo.Mobile.Application
{
    public class GridWindowCommand : AbstractCommand
    {
        /// <summary>
        /// Initializes a new instance of the GridWindowCommand class.
        /// </summary>
        internal GridWindowCommand(IApplication application)
            : base(application)
        {

        }

        /// <summary>
        /// <see cref="ICommand.Execute"/>
        /// </summary>
        public override void Execute()
        {
            // The wait cursor set here is cleared at the end on every branch, including the
            // warning and debug paths.
            Application.SetCursor(true);
            if (Application.ActiveCellar != null)
            {
                // A null window is only written to the debug log, so the user sees nothing.
                IWindow window = Application.GetWindow(WindowType.Grid);
                if (window != null)
                {
                    window.Show();
                }
                else
                    Application.WriteDebug("GridWindowCommand : Pointeur Window == null");
            }
            else
                Application.ShowMessage("Aucune cave ouverte", System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxButtons.OK);
            Application.SetCursor(false);
        }
    }
}
