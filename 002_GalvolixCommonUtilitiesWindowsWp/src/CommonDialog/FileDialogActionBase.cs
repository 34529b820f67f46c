/*
 * Bridges the file-dialog events to a concrete dialog: Invoke unpacks FileDialogEventArgs, picks
 * one of three ShowFileDialog overloads that subclasses implement, and hands the result back
 * through NotifyResult.
 */
using Microsoft.Xaml.Behaviors;

using System.Windows;

namespace Galvolix.CommonUtilities.Windows.Wpf.CommonDialog;

/// <summary>
/// A Trigger Action that is used to show a <see cref="Microsoft.Win32.FileDialog"/>.
/// </summary>
public abstract class FileDialogActionBase : TriggerAction<DependencyObject>
{
    protected abstract IFileDialogResult ShowFileDialog(string caption, string filter);

    protected abstract IFileDialogResult ShowFileDialog(string caption, string filter, string initialDirectry);
    
    protected abstract IFileDialogResult ShowFileDialog(string caption = "", string filter = "",
        string initialDirectry = "", string fileName = "");

    protected override void Invoke(object parameter)
    {
        // Any other parameter type is ignored and no callback is made.
        if (parameter is not FileDialogEventArgs parametrs) return;

        IFileDialogResult fileDialogResult;

        // Overload choice: with InitialDirectory "" and FileName "a.txt" the two-argument form
        // runs and the file name is dropped; a directory with no file name uses three arguments;
        // only both together reach the four-argument form.
        if (string.IsNullOrEmpty(parametrs.InitialDirectory))
            fileDialogResult = ShowFileDialog(parametrs.Caption, parametrs.Filter);
        else if(!string.IsNullOrEmpty(parametrs.InitialDirectory) && string.IsNullOrEmpty(parametrs.FileName))
            fileDialogResult = ShowFileDialog(parametrs.Caption, parametrs.Filter, parametrs.InitialDirectory);
        else
            fileDialogResult = ShowFileDialog(parametrs.Caption, parametrs.Filter, parametrs.InitialDirectory, parametrs.FileName);

        parametrs.NotifyResult?.Invoke(fileDialogResult);
    }
}
