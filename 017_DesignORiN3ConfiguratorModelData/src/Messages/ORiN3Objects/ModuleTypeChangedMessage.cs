/*
 * Reports a module Type change. The base stores the sender and the old and new strings with
 * PropertyName "Type" from nameof, and Id identifies which IORiN3ModuleData changed.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class ModuleTypeChangedMessage : PropertyChangedMessage<string>
    {
        public ModuleTypeChangedMessage(object sender, IId<IORiN3ModuleData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3ModuleData.Type), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3ModuleData> Id { get; }
    }
}
