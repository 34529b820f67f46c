/*
 * Carries a controller Type change as strings. The base PropertyChangedMessage records the sender
 * and the old and new values with PropertyName "Type", and the extra Id points at the controller
 * concerned.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class ControllerTypeChangedMessage : PropertyChangedMessage<string>
    {
        public ControllerTypeChangedMessage(object sender, IId<IORiN3ControllerData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3ControllerData.Type), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3ControllerData> Id { get; }
    }
}
