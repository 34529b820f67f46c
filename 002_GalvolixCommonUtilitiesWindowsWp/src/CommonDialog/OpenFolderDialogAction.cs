/*
 * Concrete folder action: builds an OpenFolderDialog with the caption and, in the second overload,
 * a starting folder, shows it modally and returns the confirmation flag with the selected
 * FolderName.
 */
using Microsoft.Win32;

using System.Linq;
using System.Windows;


namespace Galvolix.CommonUtilities.Windows.Wpf.CommonDialog;

public class OpenFolderDialogAction : FolderDialogActionBase
{
    protected override IFolderDialogResult ShowFolderDialog(string caption)
    {
        var parent = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive) ?? Window.GetWindow(AssociatedObject);

        var dlg = new OpenFolderDialog()
        {
            Title = caption
        };

        var result = dlg.ShowDialog();
            
        // A null return from ShowDialog counts as not confirmed; FolderName is passed through
        // unchanged either way, so Result decides whether it is meaningful.
        var folderDialogResult = new FolderDialogResult(result ?? false, dlg.FolderName);
            
        return folderDialogResult;
    }
        
    protected override IFolderDialogResult ShowFolderDialog(string caption, string initialDirectryPath)
    {
        var parent = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive) ?? Window.GetWindow(AssociatedObject);

        var dlg = new OpenFolderDialog()
        {
            Title = caption,
            InitialDirectory = initialDirectryPath
        };

        var result = dlg.ShowDialog();
            
        var folderDialogResult = new FolderDialogResult(result ?? false, dlg.FolderName);
            
        return folderDialogResult;
    }
}
