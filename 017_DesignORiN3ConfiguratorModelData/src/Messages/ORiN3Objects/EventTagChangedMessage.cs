/*
 * Reports an event Tag change. The base PropertyChangedMessage<string> holds the sender and the
 * old and new tag under PropertyName "Tag", and Id names the event.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class EventTagChangedMessage : PropertyChangedMessage<string>
    {
        public EventTagChangedMessage(object sender, IId<IORiN3EventData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3EventData.Tag), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3EventData> Id { get; }
    }
}
