/*
 * Variable Tag change notice with the sender, the old tag, the new tag and the variable id.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class VariableTagChangedMessage : PropertyChangedMessage<string>
    {
        public VariableTagChangedMessage(object sender, IId<IORiN3VariableData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3VariableData.Tag), oldValue, newValue)
        {
            Id = id;
        }

        /// <summary>
        /// Extra member beside the base sender, property name and values.
        /// </summary>
        public IId<IORiN3VariableData> Id { get; }
    }
}
