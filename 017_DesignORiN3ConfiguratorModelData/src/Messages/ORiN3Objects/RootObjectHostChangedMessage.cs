/*
 * Reports a root object's Host change. The base records the sender and the old and new host
 * strings with PropertyName "Host" from nameof, and Id identifies the IORiN3RootObjectData.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class RootObjectHostChangedMessage : PropertyChangedMessage<string>
    {
        public RootObjectHostChangedMessage(object sender, IId<IORiN3RootObjectData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3RootObjectData.Host), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3RootObjectData> Id { get; }
    }
}
