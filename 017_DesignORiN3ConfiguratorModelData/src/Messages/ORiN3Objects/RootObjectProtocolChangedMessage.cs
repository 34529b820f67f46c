/*
 * Carries a root object's old and new Protocol values typed as ProtocolType through the generic
 * base message. PropertyName is "Protocol" from nameof, and Id identifies which
 * IORiN3RootObjectData changed.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class RootObjectProtocolChangedMessage : PropertyChangedMessage<ProtocolType>
    {
        public RootObjectProtocolChangedMessage(object sender, IId<IORiN3RootObjectData> id, ProtocolType oldValue, ProtocolType newValue) : base(sender, nameof(IORiN3RootObjectData.Protocol), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3RootObjectData> Id { get; }
    }
}
