/*
 * Shows the rack administration window modally, but only for an open cellar that is not linked. A
 * linked cellar and a missing cellar each get their own warning.
 */
namespace MibeTo.Mobile.Application
{
    public class ShowAdminRackWindowCommand : AbstractCommand
    {
        /// <summary>
        /// Initializes a new instance of the ShowAdminRackWindowCommand class.
        /// </summary>
        internal ShowAdminRackWindowCommand(IApplication application)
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
                // Matches HomeWindow, which disables its rack administration label for linked
                // cellars; this check still applies when the command is run from elsewhere.
                if (!Application.ActiveCellar.Linked)
                {
                    IAdminRackWindow window = (IAdminRackWindow)Application.GetWindow(WindowType.AdminRack);
                    if (window != null)
                    {
                        window.ShowDialog();
                    }
                    else
                        Application.WriteDebug("ShowAdminRackWindowCommand : Pointeur RackWindow == null");
                }
                else
                    Application.ShowMessage("Impossible d'administrer les emplacements quand votre cave est en mode \"liée\".", System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxButtons.OK);
            }
            else
                Application.ShowMessage("Aucune cave ouverte", System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxButtons.OK);
            // StopAnimate is reached on all four paths: dialog shown, missing window, linked
            // cellar and no cellar.
            Application.StopAnimate();
        }
    }
}
