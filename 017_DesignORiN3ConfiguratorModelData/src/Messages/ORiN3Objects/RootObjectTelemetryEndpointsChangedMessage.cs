/*
 * CommunityToolkit.Mvvm property-changed message that describes a change of a root object's
 * TelemetryEndpoints collection, carrying the old and new sequences and the root object id.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Telemetry;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    public class RootObjectTelemetryEndpointsChangedMessage : PropertyChangedMessage<IEnumerable<ITelemetryEndpointData>>
    {
        /// <summary>
        /// The property name is fixed through nameof, so it follows any rename of
        /// TelemetryEndpoints.
        /// </summary>
        public RootObjectTelemetryEndpointsChangedMessage(object sender, IId<IORiN3RootObjectData> id, IEnumerable<ITelemetryEndpointData> oldValue, IEnumerable<ITelemetryEndpointData> newValue) : base(sender, nameof(IORiN3RootObjectData.TelemetryEndpoints), oldValue, newValue)
        {
            Id = id;
        }

        public IId<IORiN3RootObjectData> Id { get; }
    }
}
