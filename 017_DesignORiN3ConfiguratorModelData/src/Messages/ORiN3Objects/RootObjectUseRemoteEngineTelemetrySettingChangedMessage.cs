/*
 * Property-changed message for a root object's UseRemoteEngineTelemetrySetting flag, holding the
 * previous and new bool.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class RootObjectUseRemoteEngineTelemetrySettingChangedMessage : PropertyChangedMessage<bool>
    {
        /// <summary>
        /// The sender and the old and new values go to the base message, and the property name
        /// comes from nameof.
        /// </summary>
        public RootObjectUseRemoteEngineTelemetrySettingChangedMessage(object sender, IId<IORiN3RootObjectData> id, bool oldValue, bool newValue) : base(sender, nameof(IORiN3RootObjectData.UseRemoteEngineTelemetrySetting), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3RootObjectData> Id { get; }
    }
}
