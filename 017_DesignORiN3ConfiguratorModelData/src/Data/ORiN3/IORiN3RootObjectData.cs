/*
 * Describes a root object entry. It holds connection settings (host, port, protocol, log level,
 * thread mode, certificate), free-form extension key/value pairs and telemetry endpoints. Like a
 * module, it can also hold child controllers, modules, events, files, jobs, streams and variables.
 * Extensions and endpoints are only exposed as read-only sequences. They change through the Add,
 * Edit and Remove methods below, so callers never modify those collections directly.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Telemetry;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    public interface IORiN3RootObjectData : IDisplayData, IORiN3ControllerObtainer, IORiN3ControllerRetainer, IORiN3ModuleObtainer, IORiN3ModuleRetainer, IORiN3EventObtainer, IORiN3EventRetainer, IORiN3FileObtainer, IORiN3FileRetainer, IORiN3JobObtainer, IORiN3JobRetainer, IORiN3StreamObtainer, IORiN3StreamRetainer, IORiN3VariableObtainer, IORiN3VariableRetainer
    {
        IId<IORiN3RootObjectData> Id { get; }

        bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets provider name.
        /// </summary>
        string ORiN3ObjectName { get; set; }

        string ProviderId { get; set; }

        string Version { get; set; }

        string Host { get; set; }

        /// <summary>
        /// The actual port to be saved (fixed in the case of automatic allocation).
        /// </summary>
        int PortForSaving { get; }

        /// <summary>
        /// Editable port; the value exposed for saving is the separate read-only PortForSaving, not
        /// this setter.
        /// </summary>
        int Port { get; set; }

        /// <summary>
        /// Enable automatic port assignment.
        /// </summary>
        bool PortAutoAllocationEnabled { get; set; }

        ProtocolType Protocol { get; set; }

        string LogLevel { get; set; }

        /// <summary>
        /// Thread-safe mode: Thread-unsafe methods are executed synchronously.
        /// </summary>
        bool IsThreadSafeMode { get; set; }

        bool SpecifyCertificate { get; set; }

        /// <summary>
        /// Certificate file path.
        /// </summary>
        string CertificateFile { get; set; }

        /// <summary>
        /// Certification file password.
        /// </summary>
        string CertificatePassword { get; set; }

        /// <summary>
        /// Read-only here; the only certificate inputs this interface lets callers set are
        /// SpecifyCertificate, CertificateFile and CertificatePassword.
        /// </summary>
        X509Certificate2 Certificate { get; }

        IEnumerable<IORiN3RootObjectExtensionData> Extension { get; }

        /// <summary>
        /// The caller supplies the Guid, and that same Guid is what EditExtension and
        /// RemoveExtension take to find the pair later.
        /// </summary>
        void AddExtension(Guid guid, string newKey, string newValue);

        void RemoveExtension(Guid guid);

        void EditExtension(Guid guid, string newKey, string newValue);

        bool UseRemoteEngineTelemetrySetting { get; set; }

        IEnumerable<ITelemetryEndpointData> TelemetryEndpoints { get; }

        /// <summary>
        /// Returns the created endpoint. RemoveTelemetryEndpoint takes that object itself rather
        /// than an identifier, so callers must keep the returned instance to remove it.
        /// </summary>
        ITelemetryEndpointData AddTelemetryEndpoint(string uri, string proxyAddress, Provider.Core.V1.Telemetry.ProxySetting proxySetting, Provider.Core.V1.Telemetry.TelemetryTypeFlag telemetryTypeFlag, Provider.Core.V1.Telemetry.TelemetryProtocolType protocolType);

        void RemoveTelemetryEndpoint(ITelemetryEndpointData data);
    }
}
