/*
 * Carries old and new Port values as ints through PropertyChangedMessage<int>, with no range
 * checks. PropertyName is "Port" via nameof and Id names the IORiN3Data object.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class RemoteEnginePortChangedMessage : PropertyChangedMessage<int>
    {
        public RemoteEnginePortChangedMessage(object sender, IId<IORiN3Data> id, int oldValue, int newValue) : base(sender, nameof(IORiN3Data.Port), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3Data> Id { get; }
    }
}
