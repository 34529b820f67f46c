/*
 * Uses PropertyChangedMessage<bool> for ManualPortSpecified, so for example switching on gives
 * OldValue false and NewValue true. PropertyName comes from nameof, and Id identifies the
 * IORiN3Data object.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class RemoteEngineManualPortSpecifiedChangedMessage : PropertyChangedMessage<bool>
    {
        public RemoteEngineManualPortSpecifiedChangedMessage(object sender, IId<IORiN3Data> id, bool oldValue, bool newValue) : base(sender, nameof(IORiN3Data.ManualPortSpecified), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3Data> Id { get; }
    }
}
