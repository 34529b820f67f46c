/*
 * Listens by name to the singleton CheckBoxDialogService's show event, so its actions run whenever
 * CheckBoxDialogService.Show is called.
 */
using Microsoft.Xaml.Behaviors;

namespace Galvolix.CommonUtilities.Windows.Wpf.CheckBoxDialog;


public class CheckBoxDialogTrigger : EventTriggerBase<CheckBoxDialogService>
{
    protected override string GetEventName()
    {
        return CheckBoxDialogService.CheckBoxDialogEventName();
    }

    protected override void OnAttached()
    {
        SourceObject = CheckBoxDialogService.Instance;
    }
}
