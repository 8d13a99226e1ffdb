/*
 * Shows the rack window for the active cellar with no rack assigned, or warns when no cellar is
 * open.
 */
namespace MibeTo.Mobile.Application
{
    public class NewRackWindowCommand : AbstractCommand
    {
        /// <summary>
        /// Initializes a new instance of the NewRackWindowCommand class.
        /// </summary>
        internal NewRackWindowCommand(IApplication application)
            : base(application)
        {

        }

        /// <summary>
        /// <see cref="ICommand.Execute"/>
        /// </summary>
        public override void Execute()
        {
            // The wait cursor set here is cleared at the end on all three paths.
            Application.SetCursor(true);
            if (Application.ActiveCellar != null)
            {
                IRackWindow window = (IRackWindow)Application.GetWindow(WindowType.Rack, null);
                if (window != null)
                {
                    // Rack is cleared before Show, so the window is displayed without a rack
                    // whatever value it held before.
                    window.Rack = null;
                    window.Show();
                }
                else
                    Application.WriteDebug("NewRackWindowCommand : Pointeur RackWindow == null");
            }
            else
                Application.ShowMessage("Aucune cave ouverte", System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxButtons.OK);
            Application.SetCursor(false);
        }
    }
}
