/*
 * Reports a controller rename. The base PropertyChangedMessage<string> holds the sender and the
 * old and new names, with PropertyName set to "Name" by nameof, and Id identifies the renamed
 * controller.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class ControllerNameChangedMessage : PropertyChangedMessage<string>
    {
        public ControllerNameChangedMessage(object sender, IId<IORiN3ControllerData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3ControllerData.Name), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3ControllerData> Id { get; }
    }
}
