/*
 * Shows plain, information, warning and error message boxes with a fixed caption, each through the
 * dialog interaction handler's notification wrapper. Every error overload funnels into
 * ShowErrorWithLog, which logs the message and any exception at error level before the box
 * appears. Warning and plain boxes are not logged. Exception overloads turn the exception chain
 * into text with AppendException, after an optional leading message line.
 */
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.ViewModel.Docking;
using Galvolix.CommonUtilities.Windows.Wpf.MessageBox;
using System.Text;
using System.Windows;
using Microsoft.Extensions.Logging;

namespace ORiN3.Configurator;

/// <summary>
/// メッセージボックスを表示するサービスクラス
/// </summary>
internal class ORiN3ConfiguratorMessageBoxService : IORiN3ConfiguratorMessageBoxService
{
    /// <summary>
    /// ロガー
    /// </summary>
    private ILogger<ORiN3ConfiguratorMessageBoxService> _logger;

    private IDialogInteractionHandler _dialogInteractionHandler;

    public ORiN3ConfiguratorMessageBoxService(ILogger<ORiN3ConfiguratorMessageBoxService> logger, IDialogInteractionHandler dialogInteractionHandler)
    {
        _logger = logger;
        _dialogInteractionHandler = dialogInteractionHandler;
    }

    /// <summary>
    /// キャプション
    /// </summary>
    private static string Caption => "ORiN3 Configurator";

    /// <inheritdoc/>
    public MessageBoxResult Show(string message)
    {
        return _dialogInteractionHandler.ShowDialogWithNotificationMessage(MessageBoxService.Show, message, Caption);
    }

    /// <inheritdoc/>
    public MessageBoxResult Show(string message, MessageBoxButton button, MessageBoxImage icon)
    {
        return _dialogInteractionHandler.ShowDialogWithNotificationMessage(MessageBoxService.Show, message, Caption, button, icon);
    }

    /// <inheritdoc/>
    public MessageBoxResult ShowInformation(string message)
    {
        return _dialogInteractionHandler.ShowDialogWithNotificationMessage(MessageBoxService.Show, message, Caption, MessageBoxButton.OK, MessageBoxImage.Information);
    }

    /// <inheritdoc/>
    public MessageBoxResult ShowWarning(string message)
    {
        return _dialogInteractionHandler.ShowDialogWithNotificationMessage(MessageBoxService.ShowWarning, message, Caption);
    }

    /// <inheritdoc/>
    public MessageBoxResult ShowWarning(string message, MessageBoxButton button)
    {
        return _dialogInteractionHandler.ShowDialogWithNotificationMessage(MessageBoxService.ShowWarning, message, Caption, button);
    }

    /// <inheritdoc/>
    public MessageBoxResult ShowError(string message)
    {
        // No exception is attached here, so the log entry carries only the message.
        return ShowErrorWithLog(message, null, MessageBoxButton.OK);
    }

    /// <inheritdoc/>
    public MessageBoxResult ShowError(string message, MessageBoxButton button)
    {
        return ShowErrorWithLog(message, null, button);
    }

    /// <inheritdoc/>
    public MessageBoxResult ShowError(Exception exception)
    {
        // Without a leading message, the box shows only the formatted exception chain, and the
        // exception object is also passed to the logger.
        return ShowErrorWithLog(BuildErrorMessage(exception), exception, MessageBoxButton.OK);
    }

    /// <inheritdoc/>
    public MessageBoxResult ShowWarning(string message, Exception ex)
    {
        // This builds the same message-then-exception text as ShowError(string, Exception), but
        // shows it through ShowWarning with OK and logs nothing.
        StringBuilder sb = new();
        sb.AppendLine(message);
        sb.AppendException(ex);
        return ShowWarning(sb.ToString(), MessageBoxButton.OK);
    }

    /// <inheritdoc/>
    public MessageBoxResult ShowError(string message, Exception ex)
    {
        StringBuilder sb = new();
        sb.AppendLine(message);
        sb.AppendException(ex);
        return ShowErrorWithLog(sb.ToString(), ex, MessageBoxButton.OK);
    }

    private MessageBoxResult ShowErrorWithLog(string message, Exception? exception, MessageBoxButton button)
    {
        // Logging comes first, so the entry is written even while the modal box waits for the
        // user.
        _logger.LogError(exception, message);
        return _dialogInteractionHandler.ShowDialogWithNotificationMessage(MessageBoxService.ShowError, message, Caption, button);
    }

    /// <summary>
    /// Starts from an empty builder, so the text begins directly with any result code prefix and
    /// the top exception's message.
    /// </summary>
    private static string BuildErrorMessage(Exception ex)
    {
        return new StringBuilder().AppendException(ex).ToString();
    }
}
