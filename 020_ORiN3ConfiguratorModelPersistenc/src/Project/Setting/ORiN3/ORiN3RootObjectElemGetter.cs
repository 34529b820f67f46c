/*
 * Maps each ORiN3RootObjectElem key to a value read from an IORiN3RootObjectData, for the
 * persistence layer to write out. Most keys return the stored property unchanged. The certificate
 * password is encrypted through the injected ICryptoService when it has text. The telemetry
 * endpoint and extension lists become arrays of child getters, one per item, so nested entries are
 * read key by key in the same way. A key with no case throws ProjectDataSerializationException,
 * naming the key.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Exceptions;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects;

using System.Linq;
using ORiN3.Configurator.Model.Persistence.Project.Setting.Telemetry;

namespace ORiN3.Configurator.Model.Persistence.Project.Setting.ORiN3;
public class ORiN3RootObjectElemGetter : IDataGetter<ORiN3RootObjectElem>
{
    /// <summary>
    /// Used only to encrypt a certificate password that has text; no other key reaches it.
    /// </summary>
    private ICryptoService _cs;
    /// <summary>
    /// Source of every value returned by Get; it is held by reference, so each call reads the
    /// current values rather than a copy taken at construction.
    /// </summary>
    private readonly IORiN3RootObjectData _orin3RootObjectData;

    public ORiN3RootObjectElemGetter(ICryptoService cryptoService, IORiN3RootObjectData orin3RootObjectData)
    {
        _cs = cryptoService;
        _orin3RootObjectData = orin3RootObjectData ?? throw new System.ArgumentNullException(nameof(orin3RootObjectData));
    }
    /// <summary>
    /// Returns object, so bool, int and enum values come back boxed and the caller must cast to the
    /// matching type.
    /// </summary>
    public object Get(ORiN3RootObjectElem dataType)
    {
        // Null and empty passwords are returned as they are rather than encrypted, so an unset
        // password stays blank when stored; the setter's decrypt helper follows the same rule on
        // the way back.
        string encryptIfNotEnpty(string target)
        {
            if(!string.IsNullOrEmpty(target))
            {
                return _cs.EncryptString(target);
            }
            return target;
        }

        // Each list is projected with Select and materialized with ToArray, so the getters are
        // built when Get runs; a list with two endpoints yields an array of two
        // TelemetryEndpointElemGetter, in list order.
        return dataType switch
        {
            ORiN3RootObjectElem.ID => _orin3RootObjectData.Id,
            ORiN3RootObjectElem.Name => _orin3RootObjectData.Name,
            ORiN3RootObjectElem.IsEnabled => _orin3RootObjectData.IsEnabled,
            ORiN3RootObjectElem.Comment => _orin3RootObjectData.Comment,
            ORiN3RootObjectElem.ORiN3ObjectName => _orin3RootObjectData.ORiN3ObjectName,
            ORiN3RootObjectElem.ProviderId => _orin3RootObjectData.ProviderId,
            ORiN3RootObjectElem.Version => _orin3RootObjectData.Version,
            ORiN3RootObjectElem.Host => _orin3RootObjectData.Host,
            ORiN3RootObjectElem.PortAutoAllocationEnabled => _orin3RootObjectData.PortAutoAllocationEnabled,
            ORiN3RootObjectElem.PortForSaving => _orin3RootObjectData.PortForSaving,
            ORiN3RootObjectElem.IsThreadSafeMode => _orin3RootObjectData.IsThreadSafeMode,
            ORiN3RootObjectElem.UseRemoteEngineTelemetrySetting => _orin3RootObjectData.UseRemoteEngineTelemetrySetting,
            ORiN3RootObjectElem.LogLevel => _orin3RootObjectData.LogLevel,
            ORiN3RootObjectElem.Protocol => _orin3RootObjectData.Protocol,
            ORiN3RootObjectElem.SpecifyCertificate => _orin3RootObjectData.SpecifyCertificate,
            ORiN3RootObjectElem.CertificateFile => _orin3RootObjectData.CertificateFile,
            ORiN3RootObjectElem.CertificatePassword => encryptIfNotEnpty(_orin3RootObjectData.CertificatePassword),

            ORiN3RootObjectElem.TelemetryEndpoints => _orin3RootObjectData
                                                        .TelemetryEndpoints
                                                        .Select(x => new TelemetryEndpointElemGetter(x))
                                                        .ToArray(),
            ORiN3RootObjectElem.Extension => _orin3RootObjectData
                                                .Extension
                                                .Select(x => new ExtensionElemGetter(x))
                                                .ToArray(),

            _ => throw new ProjectDataSerializationException($"{nameof(ORiN3RootObjectElemGetter)} does not support {dataType}."),
        };
    }
}
