/*
 * Reports a file object's Comment edit. The base PropertyChangedMessage<string> stores the sender
 * and the old and new comment as "Comment", and Id identifies the IORiN3FileData affected.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class FileCommentChangedMessage : PropertyChangedMessage<string>
    {
        public FileCommentChangedMessage(object sender, IId<IORiN3FileData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3FileData.Comment), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3FileData> Id { get; }
    }
}
