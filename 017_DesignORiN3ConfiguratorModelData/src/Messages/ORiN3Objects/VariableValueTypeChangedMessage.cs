/*
 * Typed property-changed message for a variable's ValueType, so the old and new values arrive as
 * ORiN3VariableValueType rather than as strings.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class VariableValueTypeChangedMessage : PropertyChangedMessage<ORiN3VariableValueType>
    {
        /// <summary>
        /// The property name comes from nameof on IORiN3VariableData.ValueType.
        /// </summary>
        public VariableValueTypeChangedMessage(object sender, IId<IORiN3VariableData> id, ORiN3VariableValueType oldValue, ORiN3VariableValueType newValue) : base(sender, nameof(IORiN3VariableData.ValueType), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3VariableData> Id { get; }
    }
}
