/*
 * Carries a controller's Option edit as old and new strings. PropertyName is "Option" via nameof,
 * so renaming that interface member updates it, and Id names the affected controller.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class ControllerOptionChangedMessage : PropertyChangedMessage<string>
    {
        public ControllerOptionChangedMessage(object sender, IId<IORiN3ControllerData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3ControllerData.Option), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3ControllerData> Id { get; }
    }
}
