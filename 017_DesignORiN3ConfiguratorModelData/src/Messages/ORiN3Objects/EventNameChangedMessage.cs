/*
 * Reports an event rename. The base message stores the sender and the old and new names with
 * PropertyName "Name" from nameof, and Id holds the event's typed identifier.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class EventNameChangedMessage : PropertyChangedMessage<string>
    {
        public EventNameChangedMessage(object sender, IId<IORiN3EventData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3EventData.Name), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3EventData> Id { get; }
    }
}
