/*
 * Lets calling code request a message box without holding a window. The static Show methods raise
 * an event on one shared instance, and the handler shows the box and reports the choice back
 * through a callback. The overloads differ only in the button and icon they pass on.
 */
using System;
using System.Windows;

namespace Galvolix.CommonUtilities.Windows.Wpf.MessageBox;

public class MessageBoxService
{
    internal static MessageBoxService Instance { get; } = new();

    public event EventHandler<MessageBoxEventArgs>? OnShowMessageBoxCalled;

    /// <summary>
    /// MessageBoxTrigger uses this name to attach to the event.
    /// </summary>
    public static string EventName
    {
        get { return nameof(OnShowMessageBoxCalled); }
    }

    public static MessageBoxResult Show(string message, string caption)
    {
        return Show(message, caption, MessageBoxButton.OK, MessageBoxImage.None);
    }

    public static MessageBoxResult ShowError(string message, string caption)
    {
        return ShowError(message, caption, MessageBoxButton.OK);
    }

    public static MessageBoxResult ShowError(string message, string caption, MessageBoxButton button)
    {
        return Show(message, caption, button, MessageBoxImage.Error);
    }

    public static MessageBoxResult ShowWarning(string message, string caption)
    {
        return ShowWarning(message, caption, MessageBoxButton.OK);
    }

    public static MessageBoxResult ShowWarning(string message, string caption, MessageBoxButton button)
    {
        return Show(message, caption, button, MessageBoxImage.Warning);
    }

    public static MessageBoxResult Show(string message, string caption, MessageBoxButton button, MessageBoxImage icon)
    {
        // This stays None when no handler is attached or the handler does not call NotifyResult
        // before returning. It is read only after Invoke returns, so a later report is lost.
        MessageBoxResult result = default;

        Instance.OnShowMessageBoxCalled?.Invoke(Instance, new MessageBoxEventArgs
        {
            Text = message,
            Caption = caption,
            Button = button,
            Icon = icon,
            NotifyResult = (r) => { result = r; }
        });
        return result;
    }
}
