/*
 * Modal dialog that reports the file name chosen for opening.
 */
using System.Windows.Forms;

namespace MibeTo.Mobile.Application
{
    public interface IOpenCellarWindow : IDialogWindow
    {
        string FileName { get; }
    }
}
