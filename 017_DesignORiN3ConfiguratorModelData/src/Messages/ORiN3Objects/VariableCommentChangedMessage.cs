/*
 * Reports an edit to a variable's Comment as a string property-changed message with the variable
 * id.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class VariableCommentChangedMessage : PropertyChangedMessage<string>
    {
        public VariableCommentChangedMessage(object sender, IId<IORiN3VariableData> id, string oldValue, string newValue) : base(sender, nameof(IORiN3VariableData.Comment), oldValue, newValue)
        {
            Id = id;
        }

        /// <summary>
        /// Variable id, assigned once in the constructor and exposed read-only.
        /// </summary>
        public IId<IORiN3VariableData> Id { get; }
    }
}
