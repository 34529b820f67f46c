/*
 * Carries a root object's old and new Port as ints through PropertyChangedMessage<int>, with no
 * range checks. PropertyName is "Port", and Id identifies the IORiN3RootObjectData.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class RootObjectPortChangedMessage : PropertyChangedMessage<int>
    {
        public RootObjectPortChangedMessage(object sender, IId<IORiN3RootObjectData> id, int oldValue, int newValue) : base(sender, nameof(IORiN3RootObjectData.Port), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3RootObjectData> Id { get; }
    }
}
