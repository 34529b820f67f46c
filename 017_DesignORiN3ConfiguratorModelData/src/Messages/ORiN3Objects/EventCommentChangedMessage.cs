/*
 * Reports an event object's Comment edit. The base PropertyChangedMessage<string> keeps the sender
 * and the old and new comment under PropertyName "Comment", and Id identifies which
 * IORiN3EventData changed.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class EventCommentChangedMessage : PropertyChangedMessage<string>
    {
        public EventCommentChangedMessage(object sender, IId<IORiN3EventData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3EventData.Comment), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3EventData> Id { get; }
    }
}
