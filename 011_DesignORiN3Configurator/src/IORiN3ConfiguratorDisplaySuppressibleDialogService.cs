/*
 * Declares a dialog call that shows text, returns a checkbox result and can optionally take a
 * message-box icon.
 */
#nullable enable 

using Galvolix.CommonUtilities.Windows.Wpf.CheckBoxDialog;
using System.Windows;

namespace Design.ORiN3.Configurator
{
    public interface IORiN3ConfiguratorDisplaySuppressibleDialogService
    {
        ICheckBoxDialogResult ShowDisplaySuppressibleDialog(string text);
        ICheckBoxDialogResult ShowDisplaySuppressibleDialog(string text, MessageBoxImage icon);
    }
}
