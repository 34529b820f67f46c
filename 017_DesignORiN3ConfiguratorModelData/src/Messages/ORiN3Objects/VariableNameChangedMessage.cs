/*
 * Message for a change of a variable's Name, carrying the old and new names and the variable id.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class VariableNameChangedMessage : PropertyChangedMessage<string>
    {
        /// <summary>
        /// Passes the sender and both names to the base, with the property name taken from nameof.
        /// </summary>
        public VariableNameChangedMessage(object sender, IId<IORiN3VariableData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3VariableData.Name), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3VariableData> Id { get; }
    }
}
