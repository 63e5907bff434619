/*
 * A contract with a single method, CloseDialog, that takes no arguments and returns nothing.
 */
using System.Windows;

namespace TelleBex.Interfaces
{
    internal interface IDialogHandler
    {
        void CloseDialog();
    }
}
