/*
 * Creates a new cellar file through the new-cellar dialog and then opens it, first offering to
 * close any cellar that is already open.
 */
namespace MibeTo.Mobile.Application
{
    public class NewCellarCommand : AbstractCommand
    {
        /// <summary>
        /// Initializes a new instance of the NewCellarCommand class.
        /// </summary>
        internal NewCellarCommand(IApplication application)
            : base(application)
        {

        }

        /// <summary>
        /// <see cref="ICommand.Execute"/>
        /// </summary>
        public override void Execute()
        {
            Application.Animate(AnimationType.Build);
            // The two checks are separate: if the user refuses to close, ActiveCellar is still
            // set, so the second test skips the dialog and the command ends without creating
            // anything.
            if (Application.ActiveCellar != null)
            {
                if (Application.ShowMessage("Fermer la cave ouverte ?", System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                {
                    Application.Close();
                }
            }
            if (Application.ActiveCellar == null)
            {
                INewCellarWindow window = (INewCellarWindow)Application.GetWindow(WindowType.NewCellar);
                if (window != null)
                {
                    if (window.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        Application.SetCursor(true);
                        ((OCApplication)Application).Application.Create(window.Path, "1.0", "MibeTo Mobile", window.CreateAsLinked, window.UseTemplate);
                        Application.SetCursor(false);
                        Application.Open(window.Path);
                    }
                }
                else
                    Application.WriteDebug("NewCellarCommand : Pointeur NewWindow == null");
            }
            Application.StopAnimate();
        }
    }
}
