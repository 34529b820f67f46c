/*
 * Carries a root object's old and new IsThreadSafeMode values as a CommunityToolkit.Mvvm
 * property-changed message.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class RootObjectThreadSafeModeChangedMessage : PropertyChangedMessage<bool>
    {
        public RootObjectThreadSafeModeChangedMessage(object sender, IId<IORiN3RootObjectData> id, bool oldValue, bool newValue) : base(sender, nameof(IORiN3RootObjectData.IsThreadSafeMode), oldValue, newValue)
        {
            Id = id;
        }

        /// <summary>
        /// Identifies the root object, since the base type records only the sender, the property
        /// name and the values.
        /// </summary>
        public IId<IORiN3RootObjectData> Id { get; }
    }
}
