/*
 * Modal new-cellar dialog that yields a path, a template choice and a linked-creation flag.
 */
using System;
using System.Windows.Forms;

namespace MibeTo.Mobile.Application
{
    public interface INewCellarWindow : IDialogWindow
    {
        String Path { get; }
        bool UseTemplate { get; }
        bool CreateAsLinked { get; }
    }
}
