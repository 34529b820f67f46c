/*
 * Concrete file-open action: each overload builds an OpenFileDialog with the given caption and
 * filter plus, depending on the overload, a starting folder and a preselected file name, shows it
 * modally and wraps the outcome in a FileDialogResult.
 */
using Microsoft.Win32;

using System.Linq;
using System.Windows;

namespace Galvolix.CommonUtilities.Windows.Wpf.CommonDialog;

public class OpenFileDialogAction : FileDialogActionBase
{
    protected override IFileDialogResult ShowFileDialog(string caption, string filter)
    {
        var parent = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive) ?? Window.GetWindow(AssociatedObject);

        var dlg = new OpenFileDialog
        {
            Title = caption,
            Filter = filter,
        };

        // ShowDialog blocks until the dialog closes and returns a nullable bool; null is treated
        // as a cancel through the ?? false below.
        var result = dlg.ShowDialog();
            
        // The path is read from the dialog whatever the outcome, so callers should test Result
        // before using FileName.
        var fileDialogResult = new FileDialogResult(result ?? false, dlg.FileName);
            
        return fileDialogResult;
    }
        
    protected override IFileDialogResult ShowFileDialog(string caption, string filter, string initialDirectryPath)
    {
        var parent = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive) ?? Window.GetWindow(AssociatedObject);

        var dlg = new OpenFileDialog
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

        // Unlike the other overloads, this one sets FileName so the dialog opens with that name
        // already filled in.
        var dlg = new OpenFileDialog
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
