using System.Windows.Forms;

namespace MibeTo.Mobile.Application
{
    public interface IMibeToWindow : IDialogWindow
    {
        string FileName { get; }
    }
}
