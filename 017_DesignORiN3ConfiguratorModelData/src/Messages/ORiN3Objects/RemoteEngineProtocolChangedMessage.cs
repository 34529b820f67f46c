/*
 * Carries old and new Protocol values typed as ProtocolType through the generic
 * PropertyChangedMessage. PropertyName is "Protocol" from nameof, and Id identifies which
 * IORiN3Data object changed.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class RemoteEngineProtocolChangedMessage : PropertyChangedMessage<ProtocolType>
    {
        public RemoteEngineProtocolChangedMessage(object sender, IId<IORiN3Data> id, ProtocolType oldValue, ProtocolType newValue) : base(sender, nameof(IORiN3Data.Protocol), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3Data> Id { get; }
    }
}
