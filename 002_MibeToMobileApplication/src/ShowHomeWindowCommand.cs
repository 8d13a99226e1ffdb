/*
 * Brings up the home page with a wait cursor, without requiring an open cellar.
 */
namespace MibeTo.Mobile.Application
{
    public class ShowHomeWindowCommand : AbstractCommand
    {
        /// <summary>
        /// Initializes a new instance of the ShowHomeWindowCommand class.
        /// </summary>
        internal ShowHomeWindowCommand(IApplication application)
            : base(application)
        {

        }

        /// <summary>
        /// <see cref="ICommand.Execute"/>
        /// </summary>
        public override void Execute()
        {
            Application.SetCursor(true);
            // Unlike the other window commands there is no ActiveCellar check, since the home page
            // has content for both states; a null window is only logged.
            IWindow window = Application.GetWindow(WindowType.Home);
            if (window != null)
            {
                window.Show();
            }
            else
                Application.WriteDebug("ShowHomeWindowCommand : Pointeur HomeWindow == null");
            Application.SetCursor(false);
        }
    }
}
