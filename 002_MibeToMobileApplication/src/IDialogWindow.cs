using System.Windows.Forms;

namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// Fenetre pouvant etre affichée de maniere modale.
    /// </summary>
    public interface IDialogWindow : IWindow
    {
        /// <summary>
        /// Returns the WinForms DialogResult set when the modal window closes.
        /// </summary>
        DialogResult ShowDialog();
    }
}
