/*
 * Points a XAML trigger at the shared service's event, so view actions run on each Show call.
 */
using Microsoft.Xaml.Behaviors;

namespace Galvolix.CommonUtilities.Windows.Wpf.MessageBox;

public class MessageBoxTrigger : EventTriggerBase<MessageBoxService>
{
    protected override void OnAttached()
    {
        base.SourceObject = MessageBoxService.Instance;
    }

    protected override string GetEventName()
    {
        return MessageBoxService.EventName;
    }
}
