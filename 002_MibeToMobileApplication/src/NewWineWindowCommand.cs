/*
 * Creates a new wine item in the active cellar and opens the wine window on it, or warns when no
 * cellar is open.
 */
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
    public class NewWineWindowCommand : AbstractCommand
    {
        /// <summary>
        /// Initializes a new instance of the NewWineWindowCommand class.
        /// </summary>
        internal NewWineWindowCommand(IApplication application)
            : base(application)
        {

        }

        /// <summary>
        /// <see cref="ICommand.Execute"/>
        /// </summary>
        public override void Execute()
        {
            Application.SetCursor(true);
            if (Application.ActiveCellar != null)
            {
                // CreateItem returns a general object that is cast to Wine. The item is created
                // and named before the window is requested, and is passed to GetWindow as its
                // second argument.
                Wine wine = (Wine)Application.ActiveCellar.CreateItem(ObjectType.Wine);
                wine.Name = "Nouveau";
                IWineWindow window = (IWineWindow)Application.GetWindow(WindowType.Wine, wine);
                // If no window comes back, the created item is never shown and only a debug line
                // is written.
                if (window != null)
                {
                    window.Show();
                }
                else
                    Application.WriteDebug("NewWineWindowCommand : Pointeur WineWindow == null");
            }
            else
                Application.ShowMessage("Aucune cave ouverte", System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxButtons.OK);
            Application.SetCursor(false);
        }
    }
}
