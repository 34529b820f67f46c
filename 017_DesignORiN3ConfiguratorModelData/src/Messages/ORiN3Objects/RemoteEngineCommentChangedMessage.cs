/*
 * Reports a Comment edit on an IORiN3Data object. The base PropertyChangedMessage<string> keeps
 * the sender and the old and new comment under "Comment", and Id identifies the object.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class RemoteEngineCommentChangedMessage : PropertyChangedMessage<string>
    {
        public RemoteEngineCommentChangedMessage(object sender, IId<IORiN3Data> id, string oldValue, string newValue) : base(sender, nameof(IORiN3Data.Comment), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3Data> Id { get; }
    }
}
