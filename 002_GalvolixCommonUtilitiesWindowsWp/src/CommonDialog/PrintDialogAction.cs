/*
 * Shows a WPF PrintDialog modally and reports only whether the user confirmed; the printer and
 * settings chosen in the dialog are not carried in the result.
 */
using System.Linq;
using System.Windows;

using Controls = System.Windows.Controls;


namespace Galvolix.CommonUtilities.Windows.Wpf.CommonDialog;

public class PrintDialogAction : PrintDialogActionBase
{
    protected override IPrintDialogResult ShowPrintDialog()
    {
        var parent = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive) ?? Window.GetWindow(AssociatedObject);

        var dlg = new Controls.PrintDialog();

        bool result = dlg.ShowDialog() ?? false;
            
        var printDialogResult = new PrintDialogResult(result);
            
        return printDialogResult;
    }
}
