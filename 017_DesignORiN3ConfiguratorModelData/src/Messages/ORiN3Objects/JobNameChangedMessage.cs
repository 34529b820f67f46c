/*
 * Reports a job rename. The base message holds the sender and the old and new names with
 * PropertyName "Name" from nameof, and Id identifies the renamed job.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class JobNameChangedMessage : PropertyChangedMessage<string>
    {
        public JobNameChangedMessage(object sender, IId<IORiN3JobData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3JobData.Name), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3JobData> Id { get; }
    }
}
