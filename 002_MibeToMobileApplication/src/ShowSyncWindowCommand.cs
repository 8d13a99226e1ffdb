/*
 * Opens the sync dialog for the active cellar. It starts the build animation, then stops with a
 * warning if no cellar is open or the cellar is not linked; otherwise it asks the application for
 * the Sync window and shows it modally. Each return path calls StopAnimate.
 */
using System.Windows.Forms;
using MibeTo.Mobile.Framework;
using MibeTo.Mobile.Application.Component;

namespace MibeTo.Mobile.Application
{
    public class ShowSyncWindowCommand : AbstractCommand
    {
        internal ShowSyncWindowCommand(IApplication application) : base(application)
        {
        }

        public override void Execute()
        {
			this.Application.Animate(AnimationType.Build);

			if (this.Application.ActiveCellar == null)
			{
				this.Application.ShowMessage("Aucune cave ouverte", MessageBoxIcon.Warning, MessageBoxButtons.OK);
				this.Application.StopAnimate();
				return;
			}

			if (!this.Application.ActiveCellar.Linked)
			{
				this.Application.ShowMessage(
					"Impossible de continuer, votre cave n'est pas en mode liée.", 
					MessageBoxIcon.Warning, 
					MessageBoxButtons.OK);
				this.Application.StopAnimate();
				return;
			}

            IDialogWindow window = (IDialogWindow)this.Application.GetWindow(WindowType.Sync, new object[0]);

			// A null window is only logged through WriteDebug, with no message shown to the user.
			if(window != null)
			{
				window.ShowDialog();
			}
			else
			{
                this.Application.WriteDebug("ShowSyncWindowCommand : Pointeur SyncWindow == null");
			}

			this.Application.StopAnimate();
        }

    }
}
