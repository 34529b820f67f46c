/*
 * Uses PropertyChangedMessage<int>, so the old and new ManualPort values are ints, for example
 * 5000 and 5001, stored without range checks. PropertyName is "ManualPort" and Id identifies the
 * IORiN3Data object.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class RemoteEngineManualPortChangedMessage : PropertyChangedMessage<int>
    {
        public RemoteEngineManualPortChangedMessage(object sender, IId<IORiN3Data> id, int oldValue, int newValue) : base(sender, nameof(IORiN3Data.ManualPort), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3Data> Id { get; }
    }
}
