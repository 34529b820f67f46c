/*
 * Property-changed message for a variable's Type string, with both values and the variable id.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class VariableTypeChangedMessage : PropertyChangedMessage<string>
    {
        public VariableTypeChangedMessage(object sender, IId<IORiN3VariableData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3VariableData.Type), oldValue, newValue)
        {
            Id = id;
        }

        /// <summary>
        /// Lets receivers tell which variable changed without casting the sender.
        /// </summary>
        public IId<IORiN3VariableData> Id { get; }
    }
}
