using Microsoft.Xaml.Behaviors;

using System.Windows;

namespace Galvolix.CommonUtilities.Windows.Wpf.CommonDialog;

/// <summary>
/// A Trigger Action that is used to show a <see cref="System.Windows.Controls.PrintDialog"/>.
/// </summary>
public abstract class PrintDialogActionBase : TriggerAction<DependencyObject>
{
    protected abstract IPrintDialogResult ShowPrintDialog();

    protected override void Invoke(object parameter)
    {
        // Other parameter types are ignored and nothing is reported.
        if (parameter is not PrintDialogEventArgs parametrs) return;

        IPrintDialogResult printDialogResult = ShowPrintDialog();

        parametrs.NotifyResult?.Invoke(printDialogResult);
    }
}
