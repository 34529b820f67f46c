using System;
using System.Windows;

namespace Galvolix.CommonUtilities.Windows.Wpf.MessageBox;

/// <summary>
/// A request to show a message box; the handler reports the answer through NotifyResult.
/// </summary>
public class MessageBoxEventArgs : EventArgs
{
    public string Text { get; set; } = string.Empty;

    public string Caption { get; set; } = string.Empty;

    public MessageBoxButton Button { get; set; } = MessageBoxButton.OK;

    public MessageBoxImage Icon { get; set; } = MessageBoxImage.None;

    public Action<MessageBoxResult>? NotifyResult { get; set; }
}
