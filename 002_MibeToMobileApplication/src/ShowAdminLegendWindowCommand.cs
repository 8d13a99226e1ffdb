/*
 * Shows the legend administration window as a modal dialog when a cellar is open, and otherwise
 * warns the user; the build animation runs for the whole call.
 */
namespace MibeTo.Mobile.Application
{
    public class ShowAdminLegendWindowCommand : AbstractCommand
    {
        /// <summary>
        /// Initializes a new instance of the ShowAdminLegendWindowCommand class.
        /// </summary>
        internal ShowAdminLegendWindowCommand(IApplication application)
            : base(application)
        {

        }

        /// <summary>
        /// <see cref="ICommand.Execute"/>
        /// </summary>
        public override void Execute()
        {
            Application.Animate(AnimationType.Build);
            if (Application.ActiveCellar != null)
            {
                // A null window is only logged to debug output, with no message to the user.
                IAdminLegendWindow window = (IAdminLegendWindow)Application.GetWindow(WindowType.AdminLegends);
                if (window != null)
                {
                    // The result of ShowDialog is not read, so the command does nothing more once
                    // the dialog closes.
                    window.ShowDialog();
                }
                else
                    Application.WriteDebug("ShowAdminLegendWindowCommand : Pointeur LegendWindow == null");
            }
            else
                Application.ShowMessage("Aucune cave ouverte", System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxButtons.OK);
            Application.StopAnimate();
        }
    }
}
