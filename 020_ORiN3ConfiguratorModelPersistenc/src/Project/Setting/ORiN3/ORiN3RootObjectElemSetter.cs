/*
 * Rebuilds a root object's settings from persisted data, one ORiN3RootObjectElem key at a time,
 * into properties that only this class can assign. The constructor sets starting values. Set
 * converts each incoming value with the base class helpers and decrypts the certificate password.
 * SetDefault assigns a fallback for a single key. GetChildDataSetter creates and records a child
 * setter for each nested telemetry endpoint or extension entry. Two defaults read other
 * properties, so order matters: ORiN3ObjectName copies Name, and the PortForSaving default depends
 * on PortAutoAllocationEnabled having been set first.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects;
using System;
using System.Collections.Generic;
using ORiN3.Configurator.Model.Persistence.Project.Setting.Telemetry;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.Telemetry;

namespace ORiN3.Configurator.Model.Persistence.Project.Setting.ORiN3;

public class ORiN3RootObjectElemSetter : ElemSetterBase<ORiN3RootObjectElem>, IORiN3RootObjectElemSetter
{
    /// <summary>
    /// Used only to decrypt a certificate password that has text.
    /// </summary>
    private ICryptoService _cs;

    /// <summary>
    /// PortAutoAllocationEnabled, Port, Protocol and SpecifyCertificate are not assigned here and
    /// keep their type defaults, so PortAutoAllocationEnabled starts false.
    /// </summary>
    public ORiN3RootObjectElemSetter(ICryptoService cryptoService)
    {
        _cs = cryptoService;
        Id = Guid.Empty;
        Name = string.Empty;
        IsEnabled = true;
        Comment = string.Empty;
        ORiN3ObjectName = string.Empty;
        ProviderId = string.Empty;
        Version = string.Empty;
        Host = string.Empty;
        IsThreadSafeMode = true;
        UseRemoteEngineTelemetrySetting = true;
        LogLevel = string.Empty;
        CertificateFile = string.Empty;
        CertificatePassword = string.Empty;
        TelemetryEndpointElemSetters = new List<ITelemetryEndpointElemSetter>();
        ExtensionElemSetters = new List<IExtensionElemSetter>();
    }

    public Guid Id { get; private set; }
    public string Name { get; private set; }
    public bool IsEnabled { get; private set; }
    public string Comment { get; private set; }
    public string ORiN3ObjectName { get; private set; }
    public string ProviderId { get; private set; }
    public string Version { get; private set; }
    public string Host { get; private set; }
    public bool PortAutoAllocationEnabled { get; private set; }
    /// <summary>
    /// Filled from the PortForSaving key; there is no separate Port key.
    /// </summary>
    public int Port { get; private set; }
    public bool IsThreadSafeMode { get; private set; }
    public bool UseRemoteEngineTelemetrySetting { get; private set; }
    public string LogLevel { get; private set; }
    public ProtocolType Protocol { get; private set; }
    public bool SpecifyCertificate { get; private set; }
    public string CertificateFile { get; private set; }
    public string CertificatePassword { get; private set; }
    public IList<ITelemetryEndpointElemSetter> TelemetryEndpointElemSetters { get; private set; }
    public IList<IExtensionElemSetter> ExtensionElemSetters { get; private set; }

    /// <summary>
    /// Each call creates a new child setter and appends it, so three endpoint entries mean three
    /// calls and three setters in the list, in call order. The cast throws InvalidCastException if
    /// T does not match the child's setter type. Keys other than the two list keys go to the base
    /// class.
    /// </summary>
    public override IDataSetter<T> GetChildDataSetter<T>(ORiN3RootObjectElem parentEnumElement)
    {
        switch (parentEnumElement)
        {
            case ORiN3RootObjectElem.TelemetryEndpoints:
                var telemetryEndpointSetter = new TelemetryEndpointElemSetter();
                TelemetryEndpointElemSetters.Add(telemetryEndpointSetter);

                return (IDataSetter<T>)telemetryEndpointSetter;

            case ORiN3RootObjectElem.Extension:
                var extensionSetter = new ExtensionElemSetter();
                ExtensionElemSetters.Add(extensionSetter);

                return (IDataSetter<T>)extensionSetter;
        }

        return base.GetChildDataSetter<T>(parentEnumElement);
    }

    public override void Set(ORiN3RootObjectElem dataType, object value)
    {
        // Null and empty are returned without calling the crypto service, matching the getter's
        // encrypt helper.
        string decryptIfNotEnpty(string target)
        {
            if(!string.IsNullOrEmpty(target))
            {
                return _cs.DecryptString(target);
            }
            return target;
        }

        switch (dataType)
        {
            case ORiN3RootObjectElem.ID:
                Id = ToGuid(value, dataType);
                break;
            case ORiN3RootObjectElem.Name:
                Name = ToString(value, dataType);
                break;
            case ORiN3RootObjectElem.IsEnabled:
                IsEnabled = ToBool(value, dataType);
                break;
            case ORiN3RootObjectElem.Comment:
                Comment = ToString(value, dataType);
                break;
            case ORiN3RootObjectElem.ORiN3ObjectName:
                ORiN3ObjectName = ToString(value, dataType);
                break;
            case ORiN3RootObjectElem.ProviderId:
                ProviderId = ToString(value, dataType);
                break;
            case ORiN3RootObjectElem.Version:
                Version = ToString(value, dataType);
                break;
            case ORiN3RootObjectElem.Host:
                Host = ToString(value, dataType);
                break;
            case ORiN3RootObjectElem.PortAutoAllocationEnabled:
                PortAutoAllocationEnabled = ToBool(value, dataType);
                break;
            case ORiN3RootObjectElem.PortForSaving:
                Port = ToInt(value, dataType);
                break;
            case ORiN3RootObjectElem.IsThreadSafeMode:
                IsThreadSafeMode = ToBool(value, dataType);
                break;
            case ORiN3RootObjectElem.UseRemoteEngineTelemetrySetting:
                UseRemoteEngineTelemetrySetting = ToBool(value, dataType);
                break;
            case ORiN3RootObjectElem.LogLevel:
                LogLevel = ToString(value, dataType);
                break;
            case ORiN3RootObjectElem.Protocol:
                // Parses the text form of value, ignoring case, so "http" and "HTTP" give the same
                // member; an unknown name throws ArgumentException, and a null value throws
                // NullReferenceException from the ToString call.
                Protocol = Enum.Parse<ProtocolType>(value.ToString(), true);
                break;
            case ORiN3RootObjectElem.SpecifyCertificate:
                SpecifyCertificate = ToBool(value, dataType);
                break;
            case ORiN3RootObjectElem.CertificateFile:
                CertificateFile = ToString(value, dataType);
                break;
            case ORiN3RootObjectElem.CertificatePassword:
                // The value is converted to a string first and then decrypted, so a stored empty
                // password stays empty.
                CertificatePassword = decryptIfNotEnpty(ToString(value, dataType));
                break;
            
            // List keys carry no scalar value; their items arrive through GetChildDataSetter, so
            // Set only skips them.
            case ORiN3RootObjectElem.TelemetryEndpoints:
            case ORiN3RootObjectElem.Extension:
                break;
            
            default:
                base.Set(dataType, value);
                break;
        }
    }

    public override void SetDefault(ORiN3RootObjectElem dataType)
    {
        switch (dataType)
        {
            case ORiN3RootObjectElem.ID:
                // Each call makes a fresh GUID, so two root objects that both lack an ID get
                // different IDs rather than the Guid.Empty set by the constructor.
                Id = Guid.NewGuid();
                break;
            case ORiN3RootObjectElem.IsEnabled:
                IsEnabled = true;
                break;
            case ORiN3RootObjectElem.Comment:
                Comment = string.Empty;
                break;
            case ORiN3RootObjectElem.ORiN3ObjectName:
                // Copies whatever Name holds at this moment: if Name was set to "Robot1", the
                // object name becomes "Robot1"; if Name has not been set yet, it is still the
                // empty string from the constructor.
                ORiN3ObjectName = Name;
                break;
            case ORiN3RootObjectElem.ProviderId:
                ProviderId = string.Empty;
                break;
            case ORiN3RootObjectElem.Version:
                Version = string.Empty;
                break;
            case ORiN3RootObjectElem.PortAutoAllocationEnabled:
                PortAutoAllocationEnabled = true;
                break;
            case ORiN3RootObjectElem.Host:
                Host = "127.0.0.1";
                break;
            case ORiN3RootObjectElem.PortForSaving:
                // A missing port is accepted only when auto-allocation is on, and Port is then 0.
                // Because PortAutoAllocationEnabled starts false, calling this before that key has
                // been set or defaulted throws.
                if(!PortAutoAllocationEnabled)
                {
                    throw new InvalidOperationException("Required element not found. [elem=Port]");
                }
                Port = 0;
                break;
            case ORiN3RootObjectElem.IsThreadSafeMode:
                IsThreadSafeMode = true;
                break;
            case ORiN3RootObjectElem.UseRemoteEngineTelemetrySetting:
                UseRemoteEngineTelemetrySetting = true;
                break;
            case ORiN3RootObjectElem.LogLevel:
                LogLevel = "Information";
                break;
            case ORiN3RootObjectElem.Protocol:
                // Plain HTTP: a root object of any other protocol is started and reached over https.
                Protocol = ProtocolType.Http;
                break;
            case ORiN3RootObjectElem.SpecifyCertificate:
                SpecifyCertificate = false;
                break;
            case ORiN3RootObjectElem.CertificateFile:
                CertificateFile = string.Empty;
                break;
            case ORiN3RootObjectElem.CertificatePassword:
                CertificatePassword = string.Empty;
                break;
            // Name has no fallback and stays the constructor's empty string; the lists stay empty
            // when no child setters were requested.
            case ORiN3RootObjectElem.Name:
            case ORiN3RootObjectElem.TelemetryEndpoints:
            case ORiN3RootObjectElem.Extension:
                break;
            default:
                base.SetDefault(dataType);
                break;
        }
    }
}
