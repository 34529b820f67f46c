/*
 * Declares message-box calls that return the WPF MessageBoxResult: a general form, plus
 * information, warning and error shortcuts whose overloads add a button choice or an exception.
 */
using System;
using System.Windows;

namespace Design.ORiN3.Configurator
{
    public interface IORiN3ConfiguratorMessageBoxService
    {
        MessageBoxResult Show(string message);
        MessageBoxResult Show(string message, MessageBoxButton button, MessageBoxImage icon);
        MessageBoxResult ShowInformation(string message);
        MessageBoxResult ShowWarning(string message);
        MessageBoxResult ShowWarning(string message, MessageBoxButton button);
        MessageBoxResult ShowWarning(string message, Exception ex);
        MessageBoxResult ShowError(string message);
        MessageBoxResult ShowError(string message, MessageBoxButton button);
        /// <summary>
        /// This overload takes only the exception, with no message text from the caller.
        /// </summary>
        MessageBoxResult ShowError(Exception ex);
        MessageBoxResult ShowError(string message, Exception ex);
    }
}
