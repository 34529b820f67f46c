/*
 * Wraps WPF message boxes and Win32 file dialogs behind ICommonDialogService so callers get a
 * result object instead of handling the dialog classes themselves. Each message-box overload picks
 * the owner-less or the owned MessageBoxEx.Show call depending on whether a window is passed. The
 * preset Information, Question, Warning and Error helpers route through those overloads with the
 * main window title as caption, and the warning and error helpers write the message to the
 * optional logger first. The file dialogs copy a parameter object onto the dialog, show it
 * modally, and pack the outcome and chosen path into FileDialogResult or FolderDialogResult.
 */
#pragma warning disable IDE0005
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows;
using Path = System.IO.Path;

namespace Galvolix.CommonUtilities.Windows.Wpf.Service.CommonDialog;

/// <param name="logger">ロガー</param>
public class CommonDialogService(ILogger? logger = null) : ICommonDialogService
{
    /// <summary>
    /// Optional; when it is null, the warning and error helpers skip logging but still show the
    /// dialog.
    /// </summary>
    private readonly ILogger? _logger = logger;

    #region MessageBox
    /// <summary>
    /// 普通のダイアログを出す
    /// </summary>
    public MessageBoxResult ShowMessageBox(Window? owner, string messageBoxText)
    {
        // A null owner selects the overload without an owner; each ShowMessageBox overload below
        // repeats the same owner-or-not split.
        if (owner is null)
        {
            return MessageBoxEx.Show(messageBoxText);
        }
        return MessageBoxEx.Show(owner, messageBoxText);
    }

    public MessageBoxResult ShowMessageBox(Window? owner, string messageBoxText, string caption)
    {
        if (owner is null)
        {
            return MessageBoxEx.Show(messageBoxText, caption);
        }
        return MessageBoxEx.Show(owner, messageBoxText, caption);
    }

    public MessageBoxResult ShowMessageBox(Window? owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
    {
        if (owner is null)
        {
            return MessageBoxEx.Show(messageBoxText, caption, button, icon);
        }
        return MessageBoxEx.Show(owner, messageBoxText, caption, button, icon);
    }

    public MessageBoxResult ShowMessageBox(Window? owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
    {
        if (owner is null)
        {
            return MessageBoxEx.Show(messageBoxText, caption, button, icon, defaultResult);
        }
        return MessageBoxEx.Show(owner, messageBoxText, caption, button, icon, defaultResult);
    }

    public MessageBoxResult ShowMessageBox(Window? owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options)
    {
        if (owner is null)
        {
            return MessageBoxEx.Show(messageBoxText, caption, button, icon, defaultResult, options);
        }
        return MessageBoxEx.Show(owner, messageBoxText, caption, button, icon, defaultResult, options);
    }
    #endregion MessageBox

    #region FileDialog
    /// <summary>
    /// ファイルを開くダイアログ
    /// </summary>
    public IFileDialogResult ShowOpenFileDialog(Window? owner, IOpenFileDialogParameter? parameter = null)
    {
        var dlg = new OpenFileDialog();

        // Without a parameter object the dialog keeps its own defaults; with one, the shared
        // FileDialog settings are applied first and the open-specific read-only options after
        // them.
        if (parameter != null)
        {
            SetFileDialogParameter(dlg, parameter);

            dlg.ReadOnlyChecked = parameter.ReadOnlyChecked;
            dlg.ShowReadOnly = parameter.ShowReadOnly;
        }

        // The nullable outcome of the modal dialog is stored unchanged in Result.
        var result = dlg.ShowDialog(owner);

        // FileName is built from dlg.FileName whenever that string is non-empty, whatever Result
        // is, so callers must check Result rather than expect FileName to be null after a cancel.
        return new FileDialogResult()
        {
            Result = result,
            FileName = string.IsNullOrEmpty(dlg.FileName) ? null : new FileInfo(dlg.FileName)
        };
    }

    /// <summary>
    /// フォルダ指定ダイアログ
    /// </summary>
    public IFolderDialogResult ShowSelectFolderDialog(Window? owner, IFileDialogParameter? parameter = null)
    {
        // Folder picking uses an open-file dialog that accepts any typed name because
        // CheckFileExists is false; the folder is later taken as the directory part of the
        // returned path.
        var dlg = new OpenFileDialog
        {
            Title = "Select folder",
            Filter = "Folder|.",
            CheckFileExists = false,
        };

        var result = dlg.ShowDialog(owner);

        // When no name comes back at all, the result carries the dialog outcome with a null
        // FolderName.
        if (string.IsNullOrEmpty(dlg.FileName))
        {
            return new FolderDialogResult()
            {
                Result = result,
                FolderName = null
            };
        }

        // Example: a returned name of C:\Work\Reports\x gives the folder C:\Work\Reports.
        // Path.GetDirectoryName returns null for a root path such as C:\, which becomes a null
        // FolderName.
        var dir = Path.GetDirectoryName(dlg.FileName);
        return new FolderDialogResult()
        {
            Result = result,
            FolderName = dir == null ? null : new(dir)
        };
    }

    /// <summary>
    /// ファイルを保存するダイアログ
    /// </summary>
    public IFileDialogResult ShowSaveFileDialog(Window? owner, ISaveFileDialogParameter parameter)
    {
        var dlg = new SaveFileDialog();

        // The parameter is declared non-nullable but is still checked, so a null argument shows
        // the dialog with its defaults. CreatePrompt and OverwritePrompt are applied after the
        // shared settings.
        if (parameter != null)
        {
            SetFileDialogParameter(dlg, parameter);

            dlg.CreatePrompt = parameter.CreatePrompt;
            dlg.OverwritePrompt = parameter.OverwritePrompt;
        }

        var result = dlg.ShowDialog(owner);

        // Packs the result the same way as the open dialog: an empty file name maps to null, and
        // any other name to a FileInfo for that path.
        return new FileDialogResult()
        {
            Result = result,
            FileName = string.IsNullOrEmpty(dlg.FileName) ? null : new FileInfo(dlg.FileName)
        };
    }

    /// <summary>
    /// Copies the settings that open and save dialogs have in common; the callers set their
    /// subclass-only properties afterwards. The FileName set here becomes the name the dialog shows
    /// initially.
    /// </summary>
    private static void SetFileDialogParameter(FileDialog dlg, IFileDialogParameter parameter)
    {
        dlg.AddExtension = parameter.AddExtension;
        dlg.DefaultExt = parameter.DefaultExt;
        dlg.FileName = parameter.FileName;
        dlg.Filter = parameter.Filter;
        dlg.FilterIndex = parameter.FilterIndex;
        dlg.InitialDirectory = parameter.InitialDirectory;
        dlg.Title = parameter.Title;
        dlg.RestoreDirectory = parameter.RestoreDirectory;
        dlg.ValidateNames = parameter.ValidateNames;
        dlg.DereferenceLinks = parameter.DereferenceLinks;
        dlg.CustomPlaces = parameter.CustomPlaces;
        dlg.CheckPathExists = parameter.CheckPathExists;
        dlg.CheckFileExists = parameter.CheckFileExists;
    }
    #endregion FileDialog

    #region Original
    /// <summary>
    /// 情報メッセージダイアログを出す
    /// </summary>
    /// <param name="owner">オーナーの画面</param>
    /// <param name="message">メッセージ</param>
    public MessageBoxResult ShowInformationDialog(Window? owner, string message)
    {
        // The preset helpers below all pass the shared Caption and choose the buttons, the icon
        // and, where given, the default result. They differ only in those arguments and in whether
        // and at which level the message is logged.
        return ShowMessageBox(owner, message, Caption, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
    }

    /// <summary>
    /// 情報メッセージ確認ダイアログを出す
    /// </summary>
    /// <param name="owner">オーナーの画面</param>
    /// <param name="message">メッセージ</param>
    public MessageBoxResult ShowInformationOkCancelDialog(Window? owner, string message)
    {
        return ShowMessageBox(owner, message, Caption, MessageBoxButton.OKCancel, MessageBoxImage.Information, MessageBoxResult.OK);
    }

    /// <summary>
    /// 情報メッセージ確認ダイアログを出す
    /// </summary>
    /// <param name="owner">オーナーの画面</param>
    /// <param name="message">メッセージ</param>
    public MessageBoxResult ShowInformationYesNoDialog(Window? owner, string message)
    {
        return ShowMessageBox(owner, message, Caption, MessageBoxButton.YesNo, MessageBoxImage.Information, MessageBoxResult.OK);
    }

    /// <summary>
    /// 情報メッセージ3択確認ダイアログを出す
    /// </summary>
    /// <param name="owner">オーナーの画面</param>
    /// <param name="message">メッセージ</param>
    public MessageBoxResult ShowInformationYesNoCancelDialog(Window? owner, string message)
    {
        return ShowMessageBox(owner, message, Caption, MessageBoxButton.YesNoCancel, MessageBoxImage.Information, MessageBoxResult.OK);
    }

    /// <summary>
    /// 问い合わせダイアログを出す
    /// </summary>
    /// <param name="owner">オーナーの画面</param>
    /// <param name="message">メッセージ</param>
    public MessageBoxResult ShowQuestionDialog(Window? owner, string message)
    {
        // The question dialog calls the overload without a default result, so that overload's own
        // default applies.
        return ShowMessageBox(owner, message, Caption, MessageBoxButton.YesNo, MessageBoxImage.Question);
    }

    /// <summary>
    /// 警告メッセージダイアログを出す
    /// </summary>
    /// <param name="owner">オーナーの画面</param>
    /// <param name="message">メッセージ</param>
    public MessageBoxResult ShowWarnDialog(Window? owner, string message)
    {
        // Warning helpers log the text at warning level before showing it, so the log entry exists
        // while the modal box is still open.
        _logger?.LogWarning(message);

        return ShowMessageBox(owner, message, Caption, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
    }

    /// <summary>
    /// 警告メッセージダイアログを出す
    /// </summary>
    /// <param name="owner">オーナーの画面</param>
    /// <param name="ex">例外クラス</param>
    public MessageBoxResult ShowWarnDialog(Window? owner, Exception ex)
    {
        ArgumentNullException.ThrowIfNull(ex, nameof(ex));

        // Only the exception's Message is logged and shown, without stack trace or inner
        // exceptions; display then goes through the string overload.
        var m = ex.Message.ToString();
        _logger?.LogWarning(m);

        return ShowWarnDialog(owner, m);
    }

    /// <summary>
    /// 警告メッセージ確認ダイアログを出す
    /// </summary>
    /// <param name="owner">オーナーの画面</param>
    /// <param name="message">メッセージ</param>
    public MessageBoxResult ShowWarnOkCancelDialog(Window? owner, string message)
    {
        _logger?.LogWarning(message);

        return ShowMessageBox(owner, message, Caption, MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.OK);
    }

    /// <summary>
    /// 警告メッセージ確認ダイアログを出す
    /// </summary>
    /// <param name="owner">オーナーの画面</param>
    /// <param name="message">メッセージ</param>
    public MessageBoxResult ShowWarnYesNoDialog(Window? owner, string message)
    {
        _logger?.LogWarning(message);

        return ShowMessageBox(owner, message, Caption, MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.OK);
    }

    /// <summary>
    /// 警告メッセージ確認ダイアログを出す
    /// </summary>
    /// <param name="owner">オーナーの画面</param>
    /// <param name="message">メッセージ</param>
    public MessageBoxResult ShowWarnOkDialog(Window? owner, string message)
    {
        _logger?.LogWarning(message);

        return ShowMessageBox(owner, message, Caption, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
    }

    /// <summary>
    /// エラーメッセージダイアログを出す
    /// </summary>
    /// <param name="owner">オーナーの画面</param>
    /// <param name="message">メッセージ</param>
    public MessageBoxResult ShowErrorDialog(Window? owner, string message)
    {
        // Errors are logged at error level before the modal box is shown.
        _logger?.LogError(message);

        return ShowMessageBox(owner, message, Caption, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
    }

    /// <summary>
    /// エラーメッセージダイアログを出す
    /// </summary>
    /// <param name="owner">オーナーの画面</param>
    /// <param name="ex">例外クラス</param>
    public MessageBoxResult ShowErrorDialog(Window? owner, Exception ex)
    {
        ArgumentNullException.ThrowIfNull(ex, nameof(ex));

        // As in the warning overload, only Message is used, and the string overload displays it.
        var message = ex.Message.ToString();
        _logger?.LogError(message);

        return ShowErrorDialog(owner, message);
    }

    /// <summary>
    /// ダイアログの画面名
    /// </summary>
    private static string Caption { get => Application.Current?.MainWindow?.Title ?? "Message"; }
    #endregion Original
}

/// <summary>
/// Settable holder returned by the open and save dialogs; the service fills both properties once,
/// after the dialog has closed.
/// </summary>
internal class FileDialogResult : IFileDialogResult
{
    /// <summary>
    /// ダイアログの終了の仕方(成功ならtrue, キャンセルならfalse)
    /// </summary>
    public bool? Result { get; set; }

    /// <summary>
    /// ファイルを指定した場合はファイル、フォルダを指定した場合はフォルダ、指定しなかった場合はnull
    /// </summary>
    public FileInfo? FileName { get; set; }
}

/// <summary>
/// Holder for the folder dialog outcome; FolderName is null when no name was returned or the name
/// had no directory part.
/// </summary>
internal class FolderDialogResult : IFolderDialogResult
{
    /// <summary>
    /// ダイアログの終了の仕方(成功ならtrue, キャンセルならfalse)
    /// </summary>
    public bool? Result { get; set; }

    /// <summary>
    /// フォルダを指定した場合はフォルダ、指定しなかった場合はnull
    /// </summary>
    public DirectoryInfo? FolderName { get; set; }
}
#pragma warning restore IDE0005
