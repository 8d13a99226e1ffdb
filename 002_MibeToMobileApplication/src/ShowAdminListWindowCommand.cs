/*
 * Shows the list administration window modally when a cellar is open, and otherwise warns that
 * none is; the build animation brackets the whole call.
 */
namespace MibeTo.Mobile.Application
{
    public class ShowAdminListWindowCommand : AbstractCommand
    {
        /// <summary>
        /// Initializes a new instance of the ShowAdminListWindowCommand class.
        /// </summary>
        internal ShowAdminListWindowCommand(IApplication application)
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
                // If GetWindow returns null, only a debug line is written.
                IAdminListWindow window = (IAdminListWindow)Application.GetWindow(WindowType.AdminList);
                if (window != null)
                {
                    // ShowDialog blocks until the window closes and its result is not read, so the
                    // animation only stops afterwards.
                    window.ShowDialog();
                }
                else
                    Application.WriteDebug("ShowAdminListWindowCommand : Pointeur ListWindow == null");
            }
            else
                Application.ShowMessage("Aucune cave ouverte", System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxButtons.OK);
            Application.StopAnimate();
        }
    }
}
