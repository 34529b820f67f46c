/*
 * Collects a telemetry endpoint's settings while a project is loaded. Set converts each stored
 * element into its property. SetDefault supplies fallbacks only for the proxy address, the proxy
 * setting and the protocol type. The three enum properties are restored from plain integers, so
 * the stored numbers must line up with the enum members.
 */
using System;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.Telemetry;
using Design.ORiN3.Provider.Core.V1.Telemetry;

namespace ORiN3.Configurator.Model.Persistence.Project.Setting.Telemetry
{
    public class TelemetryEndpointElemSetter : ElemSetterBase<TelemetryEndpointElem>, ITelemetryEndpointElemSetter
    {
        public string Uri { get; private set; } = string.Empty;
        public string ProxyAddress { get; private set; } = string.Empty;
        /// <summary>
        /// These three enum properties start at their enum's zero value until Set or SetDefault
        /// assigns them.
        /// </summary>
        public ProxySetting ProxySetting { get; private set; }
        public TelemetryTypeFlag TelemetryTypeFlag { get; private set; }
        public TelemetryProtocolType ProtocolType { get; private set; }

        public override void Set(TelemetryEndpointElem dataType, object value)
        {
            switch (dataType)
            {
                case TelemetryEndpointElem.Uri:
                    Uri = ToString(value, dataType);
                    break;
                case TelemetryEndpointElem.ProxyAddress:
                    ProxyAddress = ToString(value, dataType);
                    break;
                case TelemetryEndpointElem.ProxySetting:
                    // ProxySetting and TelemetryTypeFlag are read as unsigned 16-bit numbers and
                    // cast to their enums. The cast does not check that the number names a defined
                    // member or a valid flag combination.
                    ProxySetting = (ProxySetting)ToUShort(value, dataType);
                    break;
                case TelemetryEndpointElem.TelemetryTypeFlag:
                    TelemetryTypeFlag = (TelemetryTypeFlag)ToUShort(value, dataType);
                    break;
                case TelemetryEndpointElem.ProtocolType:
                    // ProtocolType is read as a 32-bit int rather than an unsigned 16-bit one.
                    ProtocolType = (TelemetryProtocolType)ToInt(value, dataType);
                    break;
                default:
                    base.Set(dataType, value);
                    break;
            }
        }

        public override void SetDefault(TelemetryEndpointElem dataType)
        {
            switch (dataType)
            {
                case TelemetryEndpointElem.ProxyAddress:
                    ProxyAddress = string.Empty;
                    break;
                case TelemetryEndpointElem.ProxySetting:
                    ProxySetting = ProxySetting.NoProxy;
                    break;
                case TelemetryEndpointElem.ProtocolType:
                    ProtocolType = TelemetryProtocolType.HTTP;
                    break;
                // Uri and TelemetryTypeFlag have no default here, so requests for them go to the
                // base class.
                default:
                    base.SetDefault(dataType);
                    break;
            }
        }
    }
}
