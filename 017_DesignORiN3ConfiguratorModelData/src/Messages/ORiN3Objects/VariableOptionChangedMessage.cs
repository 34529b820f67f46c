/*
 * Carries a variable's previous and new Option strings along with the variable id.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class VariableOptionChangedMessage : PropertyChangedMessage<string>
    {
        /// <summary>
        /// The base message gets its property name from nameof, so it tracks
        /// IORiN3VariableData.Option.
        /// </summary>
        public VariableOptionChangedMessage(object sender, IId<IORiN3VariableData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3VariableData.Option), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3VariableData> Id { get; }
    }
}
