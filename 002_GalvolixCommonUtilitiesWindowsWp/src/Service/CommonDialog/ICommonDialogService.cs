#pragma warning disable IDE0005
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace Galvolix.CommonUtilities.Windows.Wpf.Service.CommonDialog;

/// <summary>
/// Message boxes and file/folder dialogs shown over an owner window.
/// </summary>
public interface ICommonDialogService
{
    MessageBoxResult ShowMessageBox(Window? owner, string messageBoxText);
    MessageBoxResult ShowMessageBox(Window? owner, string messageBoxText, string caption);
    MessageBoxResult ShowMessageBox(Window? owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon);
    MessageBoxResult ShowMessageBox(Window? owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult);
    MessageBoxResult ShowMessageBox(Window? owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options);

    IFileDialogResult ShowOpenFileDialog(Window? owner, IOpenFileDialogParameter? parameter = null);
    IFolderDialogResult ShowSelectFolderDialog(Window? owner, IFileDialogParameter? parameter = null);
    IFileDialogResult ShowSaveFileDialog(Window? owner, ISaveFileDialogParameter parameter);

    MessageBoxResult ShowInformationDialog(Window? owner, string message);
    MessageBoxResult ShowInformationOkCancelDialog(Window? owner, string message);
    MessageBoxResult ShowInformationYesNoDialog(Window? owner, string message);
    MessageBoxResult ShowInformationYesNoCancelDialog(Window? owner, string message);
    MessageBoxResult ShowQuestionDialog(Window? owner, string message);
    MessageBoxResult ShowWarnDialog(Window? owner, string message);
    MessageBoxResult ShowWarnDialog(Window? owner, Exception ex);
    MessageBoxResult ShowWarnOkCancelDialog(Window? owner, string message);
    MessageBoxResult ShowWarnYesNoDialog(Window? owner, string message);
    MessageBoxResult ShowWarnOkDialog(Window? owner, string message);
    MessageBoxResult ShowErrorDialog(Window? owner, string message);
    MessageBoxResult ShowErrorDialog(Window? owner, Exception ex);
}

/// <summary>
/// Result of a file dialog: the dialog's own result (null when closed without one) and the chosen file.
/// </summary>
public interface IFileDialogResult
{
    bool? Result { get; }

    FileInfo? FileName { get; }
}

/// <summary>
/// Result of a folder dialog: the dialog's own result and the chosen folder.
/// </summary>
public interface IFolderDialogResult
{
    bool? Result { get; }

    DirectoryInfo? FolderName { get; }
}

/// <summary>
/// Settings passed to a file dialog.
/// </summary>
public interface IFileDialogParameter
{
    bool AddExtension { get; }
    string DefaultExt { get; }
    string FileName { get; }
    string Filter { get; }
    int FilterIndex { get; }
    string InitialDirectory { get; }
    string Title { get; }
    bool RestoreDirectory { get; }
    bool ValidateNames { get; }
    bool DereferenceLinks { get; }
    IList<FileDialogCustomPlace> CustomPlaces { get; }
    bool CheckPathExists { get; }
    bool CheckFileExists { get; }
}

/// <summary>
/// Settings passed to an open-file dialog.
/// </summary>
public interface IOpenFileDialogParameter : IFileDialogParameter
{
    bool ReadOnlyChecked { get; }
    bool ShowReadOnly { get; }
}

/// <summary>
/// Settings passed to a save-file dialog.
/// </summary>
public interface ISaveFileDialogParameter : IFileDialogParameter
{
    bool CreatePrompt { get; }
    bool OverwritePrompt { get; }
}
