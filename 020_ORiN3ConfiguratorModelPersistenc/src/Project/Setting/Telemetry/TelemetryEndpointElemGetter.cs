/*
 * Exposes the fields of one ITelemetryEndpointData by TelemetryEndpointElem member. It reads the
 * wrapped object on each call, so later changes to that object show up.
 */
using System;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Telemetry;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Exceptions;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.Telemetry;

namespace ORiN3.Configurator.Model.Persistence.Project.Setting.Telemetry
{
    public class TelemetryEndpointElemGetter : IDataGetter<TelemetryEndpointElem>
    {
        /// <summary>
        /// The null-forgiving operators in Get only silence compiler warnings. If null is passed to
        /// the constructor, each supported element throws NullReferenceException, while unsupported
        /// elements throw ProjectDataSerializationException.
        /// </summary>
        private readonly ITelemetryEndpointData? _data;

        public TelemetryEndpointElemGetter(ITelemetryEndpointData data)
        {
            _data = data;
        }

        public object? Get(TelemetryEndpointElem dataType)
        {
            return dataType switch
            {
                TelemetryEndpointElem.Uri => _data!.Uri,
                TelemetryEndpointElem.ProxyAddress => _data!.ProxyAddress,
                TelemetryEndpointElem.ProxySetting => _data!.ProxySetting,
                TelemetryEndpointElem.TelemetryTypeFlag => _data!.TelemetryTypeFlag,
                TelemetryEndpointElem.ProtocolType => _data!.ProtocolType,
                _ => throw new ProjectDataSerializationException($"{nameof(TelemetryEndpointElemGetter)} does not support {dataType}."),
            };
        }
    }
}
