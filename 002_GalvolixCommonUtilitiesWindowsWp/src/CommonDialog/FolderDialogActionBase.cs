/*
 * Folder counterpart of the file-dialog action: Invoke accepts only FolderDialogEventArgs, calls
 * one of two ShowFolderDialog overloads and returns the result through NotifyResult.
 */
using Microsoft.Xaml.Behaviors;

using System.Windows;

namespace Galvolix.CommonUtilities.Windows.Wpf.CommonDialog;

/// <summary>
/// A Trigger Action that is used to show a <see cref="Microsoft.Win32.OpenFolderDialog"/>.
/// </summary>
public abstract class FolderDialogActionBase : TriggerAction<DependencyObject>
{
    protected abstract IFolderDialogResult ShowFolderDialog(string caption);
    protected abstract IFolderDialogResult ShowFolderDialog(string caption, string initialDirectry);

    protected override void Invoke(object parameter)
    {
        if (parameter is not FolderDialogEventArgs parametrs) return;

        IFolderDialogResult folderDialogResult;

        // A null or empty InitialDirectory selects the caption-only overload, which leaves the
        // dialog's starting folder unset.
        if (string.IsNullOrEmpty(parametrs.InitialDirectory))
            folderDialogResult = ShowFolderDialog(parametrs.Caption);
        else
            folderDialogResult = ShowFolderDialog(parametrs.Caption, parametrs.InitialDirectory);

        parametrs.NotifyResult?.Invoke(folderDialogResult);
    }
}
