/*
 * Concrete save action that mirrors the open action with a SaveFileDialog: each overload sets the
 * title and filter, optionally a starting folder and a suggested file name, waits for the modal
 * dialog and returns its confirmation and path as a FileDialogResult.
 */
using Microsoft.Win32;

using System.Linq;
using System.Windows;

namespace Galvolix.CommonUtilities.Windows.Wpf.CommonDialog;

public class SaveFileDialogAction : FileDialogActionBase
{
    protected override IFileDialogResult ShowFileDialog(string caption, string filter)
    {
        var parent = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive) ?? Window.GetWindow(AssociatedObject);

        var dlg = new SaveFileDialog
        {
            Title = caption,
            Filter = filter,
        };

        // Returns null, true or false; only true becomes a confirmed result, since null falls to
        // false through the ?? below.
        var result = dlg.ShowDialog();
            
        // FileName is copied even after a cancel, so the path is only meaningful when Result is
        // true.
        var fileDialogResult = new FileDialogResult(result ?? false, dlg.FileName);
            
        return fileDialogResult;
    }

    protected override IFileDialogResult ShowFileDialog(string caption, string filter, string initialDirectryPath)
    {
        var parent = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive) ?? Window.GetWindow(AssociatedObject);

        var dlg = new SaveFileDialog
        {
            Title = caption,
            Filter = filter,
            InitialDirectory = initialDirectryPath
        };

        var result = dlg.ShowDialog();
            
        var fileDialogResult = new FileDialogResult(result ?? false, dlg.FileName);
            
        return fileDialogResult;
    }

    protected override IFileDialogResult ShowFileDialog(string caption = "", string filter = "",
        string initialDirectryPath = "", string fileName = "")
    {
        var parent = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive) ?? Window.GetWindow(AssociatedObject);

        // Presetting FileName gives the user a suggested name to accept or edit before saving.
        var dlg = new SaveFileDialog
        {
            Title = caption,
            Filter = filter,
            InitialDirectory = initialDirectryPath,
            FileName = fileName
        };

        var result = dlg.ShowDialog();
            
        var fileDialogResult = new FileDialogResult(result ?? false, dlg.FileName);
            
        return fileDialogResult;
    }
}
