/*
 * Lets the user pick a cellar file in the open dialog and opens it, first offering to close any
 * cellar already open.
 */
namespace MibeTo.Mobile.Application
{
    public class OpenCellarCommand : AbstractCommand
    {
        /// <summary>
        /// Initializes a new instance of the OpenCellarCommand class.
        /// </summary>
        internal OpenCellarCommand(IApplication application)
            : base(application)
        {

        }

        /// <summary>
        /// <see cref="ICommand.Execute"/>
        /// </summary>
        public override void Execute()
        {
            Application.Animate(AnimationType.Build);
            // Answering No keeps ActiveCellar set, so the null check that follows skips the
            // dialog; Animate and StopAnimate bracket every path.
            if (Application.ActiveCellar != null)
            {
                if (Application.ShowMessage("Fermer la cave ouverte ?", System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                {
                    Application.Close();
                }
            }
            if (Application.ActiveCellar == null)
            {
                IOpenCellarWindow window = (IOpenCellarWindow)Application.GetWindow(WindowType.MibeTo, null);
                if (window != null)
                {
                    if (window.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // Only an OK result opens the chosen FileName; cancelling leaves no cellar
                        // open if one was just closed.
                        Application.Open(window.FileName);
                    }
                }
                else
                    Application.WriteDebug("OpenCellarCommand : Pointeur OpenWindow == null");
            }
            Application.StopAnimate();
        }
    }
}
