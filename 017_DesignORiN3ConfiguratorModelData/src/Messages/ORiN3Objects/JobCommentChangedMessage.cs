/*
 * Reports a job's Comment edit. The base PropertyChangedMessage<string> keeps the sender and the
 * old and new comment under "Comment", and Id identifies which IORiN3JobData changed.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class JobCommentChangedMessage : PropertyChangedMessage<string>
    {
        public JobCommentChangedMessage(object sender, IId<IORiN3JobData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3JobData.Comment), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3JobData> Id { get; }
    }
}
