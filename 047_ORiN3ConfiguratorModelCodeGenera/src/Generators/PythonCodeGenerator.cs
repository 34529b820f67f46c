using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Design.ORiN3.Configurator.Model.CodeGenerator;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Telemetry;

namespace ORiN3.Configurator.Model.CodeGenerator.Generators
{
    /// <remarks>
    ///   Class that generates Python code.
    /// <remarks>
    /// <remarks>
    ///   The output follows the C# generator step by step (connect to the remote engine, wake the provider up,
    ///   attach the root object; create, use and delete an object) in asyncio Python: the client calls are the
    ///   C# ones in snake_case, awaited, without the cancellation token, and enum members are written in
    ///   UPPER_SNAKE_CASE (ProxySetting.NONE, TelemetryTypeFlag.LOG, ORiN3LogLevel.INFORMATION).
    /// </remarks>
    internal class PythonCodeGenerator : ICodeGenerator
    {
        /// <summary>
        /// CodeGeneratorProvider matches on this value, so it must stay unique among the registered
        /// generators.
        /// </summary>
        public SupportedCodeLanguages Language => SupportedCodeLanguages.Python;

        /// <summary>
        ///    Generates code for the root object configured in the setting file.
        /// </summary>
        public string GenerateRootObjectCode(IORiN3Data orin3Data, IORiN3RootObjectData rootObjectData)
        {
            // As in the C# generator, a port of 0 is emitted when auto allocation is on and the generated
            // program finds the real port from the wakeup result by matching this host.
            var rootURIBuilder = new UriBuilder()
            {
                Scheme = rootObjectData.Protocol == ProtocolType.Https ? Uri.UriSchemeHttps : Uri.UriSchemeHttp,
                Host = rootObjectData.Host,
                Port = rootObjectData.PortAutoAllocationEnabled ? 0 : rootObjectData.Port,
            };
            // Client certificate code is emitted only when the remote engine is not plain HTTP and a
            // certificate file is set. The same flag decides whether the provider channel may reuse
            // remote_engine_credentials.
            var remoteEngineWithSecureAndClientCert = orin3Data.Protocol != ProtocolType.Http && !string.IsNullOrEmpty(orin3Data.CertificateFile);

            // Every statement emitted by a helper must declare the variable names that this template
            // later uses. The helpers return unindented lines; they are indented into main() here.
            return $@"import asyncio
from urllib.parse import urlparse

import grpc
{GenerateImportsForCertificate(remoteEngineWithSecureAndClientCert)}
from design.orin3.provider.core.v1.telemetry import ORiN3LogLevel, ProxySetting, TelemetryProtocolType, TelemetryTypeFlag
from message.client.orin3.provider.v1 import ORiN3RootObject
from message.client.orin3.remote_engine.v1 import ProviderEndpoint, RemoteEngine, TelemetryEndpoint, TelemetryOption


async def main():
    # Connect to Remote Engine
{Indent(GenerateRemoteEngineChannelCode(orin3Data, remoteEngineWithSecureAndClientCert))}
    remote_engine = await RemoteEngine.attach(remote_engine_channel)

    # Launching Provider
    provider_endpoints = [ProviderEndpoint({(int)rootObjectData.Protocol}, ""{rootURIBuilder.Host}"", {rootURIBuilder.Port}, b"""")]
    telemetry_endpoints = [{GenerateTelemetryEndpointsCode(rootObjectData.TelemetryEndpoints)}]
    telemetry_attributes = {{}}
    telemetry_option = TelemetryOption({ToPythonBool(rootObjectData.UseRemoteEngineTelemetrySetting)}, telemetry_endpoints, telemetry_attributes)
    extensions = {{{GenerateDictionaryElemCode(rootObjectData.Extension.Select(it => new KeyValuePair<string, string>(it.Key, it.Value)))}}}
    wakeup_provider_result = await remote_engine.wakeup_provider(
        id=""{rootObjectData.ProviderId}"",
        version=""{rootObjectData.Version}"",
        thread_safe_mode={ToPythonBool(rootObjectData.IsThreadSafeMode)},
        endpoints=provider_endpoints,
        log_level=ORiN3LogLevel.{ToUpperSnakeCase(rootObjectData.LogLevel)},
        telemetry_option=telemetry_option,
        extension=extensions)

    provider_port = next(
        uri.port
        for uri in (urlparse(x.uri) for x in wakeup_provider_result.provider_information.endpoints)
        if uri.hostname == ""{rootURIBuilder.Host}"")

    # Attach RootObject
{Indent(GenerateProviderChannelCode(rootObjectData, remoteEngineWithSecureAndClientCert))}
    root_object = await ORiN3RootObject.attach(provider_channel)

    # TODO: Add processing from here on down if necessary.



    # Shutdown Provider
    await root_object.shutdown()


asyncio.run(main())";
        }

        /// <summary>
        /// The certificate code reads a PFX file, so it needs the pkcs12 loader and the PEM encoders.
        /// </summary>
        private static string GenerateImportsForCertificate(bool secureWithClientAuth)
        {
            return secureWithClientAuth
                ? @"from cryptography.hazmat.primitives.serialization import Encoding, NoEncryption, PrivateFormat, pkcs12
"
                : string.Empty;
        }

        /// <summary>
        /// This emits the statements that declare remote_engine_channel. On the certificate path it also
        /// declares remote_engine_credentials, which the provider channel code may refer to later.
        /// </summary>
        private static string GenerateRemoteEngineChannelCode(IORiN3Data orin3Data, bool secureWithClientAuth)
        {
            var target = $"{orin3Data.Host}:{orin3Data.Port}";
            if (secureWithClientAuth)
            {
                // The password is emitted empty on purpose, for the user to fill in. The file path is
                // written into a raw string literal, so a backslash passes through unchanged.
                return $@"with open(r""{orin3Data.CertificateFile}"", ""rb"") as remote_engine_certificate_file:
    remote_engine_key, remote_engine_certificate, _ = pkcs12.load_key_and_certificates(
        remote_engine_certificate_file.read(),
        b"""")  # TODO: Enter the correct password.
remote_engine_credentials = grpc.ssl_channel_credentials(
    private_key=remote_engine_key.private_bytes(Encoding.PEM, PrivateFormat.PKCS8, NoEncryption()),
    certificate_chain=remote_engine_certificate.public_bytes(Encoding.PEM))
remote_engine_channel = grpc.aio.secure_channel(""{target}"", remote_engine_credentials)";
            }
            else if (orin3Data.Protocol == ProtocolType.Https)
            {
                return $@"remote_engine_channel = grpc.aio.secure_channel(""{target}"", grpc.ssl_channel_credentials())";
            }
            else
            {
                return $@"remote_engine_channel = grpc.aio.insecure_channel(""{target}"")";
            }
        }

        /// <summary>
        /// The address is built at run time of the generated code from provider_port, written as an
        /// f-string placeholder so that it becomes an interpolation in the output rather than a value here.
        /// The configured port is not used.
        /// </summary>
        private static string GenerateProviderChannelCode(IORiN3RootObjectData rootObjectData, bool remoteEngineWithSecureAndClientCert)
        {
            var target = $@"f""{rootObjectData.Host}:{{provider_port}}""";

            // When the provider itself is plain HTTP, no credentials are attached, even if the remote
            // engine uses a client certificate.
            if (rootObjectData.Protocol != ProtocolType.Http && remoteEngineWithSecureAndClientCert)
            {
                if (rootObjectData.SpecifyCertificate && !string.IsNullOrEmpty(rootObjectData.CertificateFile))
                {
                    return $@"with open(r""{rootObjectData.CertificateFile}"", ""rb"") as provider_certificate_file:
    provider_key, provider_certificate, _ = pkcs12.load_key_and_certificates(
        provider_certificate_file.read(),
        b"""")  # TODO: Enter the correct password.
provider_credentials = grpc.ssl_channel_credentials(
    private_key=provider_key.private_bytes(Encoding.PEM, PrivateFormat.PKCS8, NoEncryption()),
    certificate_chain=provider_certificate.public_bytes(Encoding.PEM))
provider_channel = grpc.aio.secure_channel({target}, provider_credentials)";
                }
                else
                {
                    // Without its own certificate, the provider channel reuses the remote engine's
                    // credentials. This runs only because the guard above guarantees that
                    // remote_engine_credentials was emitted.
                    return $@"provider_channel = grpc.aio.secure_channel({target}, remote_engine_credentials)";
                }
            }
            else if (rootObjectData.Protocol == ProtocolType.Https)
            {
                return $@"provider_channel = grpc.aio.secure_channel({target}, grpc.ssl_channel_credentials())";
            }
            else
            {
                return $@"provider_channel = grpc.aio.insecure_channel({target})";
            }
        }

        /// <summary>
        ///    Generates code for Dictionary Element.
        /// </summary>
        private static string GenerateDictionaryElemCode(IEnumerable<KeyValuePair<string, string>> dictionary)
        {
            // As in the C# generator, keys and values are inserted without escaping. An empty sequence
            // yields an empty dict.
            return string.Join(", ", dictionary.Select(keyValuePair => $@"""{keyValuePair.Key}"": ""{keyValuePair.Value}"""));
        }

        /// <summary>
        ///    Generates code for Telemetry Endpoint definitions.
        /// </summary>
        private static string GenerateTelemetryEndpointsCode(IEnumerable<ITelemetryEndpointData> endpoints)
        {
            // Each endpoint becomes one constructor call, joined with commas. No endpoints yields an
            // empty list.
            return string.Join(", ", endpoints.Select(endpoint =>
            {
                // The flags are tested one by one so the output spells named members, for example
                // "TelemetryTypeFlag.LOG | TelemetryTypeFlag.TRACE"; any other bits are dropped.
                var telTypeFlagList = new List<string>();
                if (endpoint.TelemetryTypeFlag.HasFlag(Design.ORiN3.Provider.Core.V1.Telemetry.TelemetryTypeFlag.Log))
                {
                    telTypeFlagList.Add("LOG");
                }
                if (endpoint.TelemetryTypeFlag.HasFlag(Design.ORiN3.Provider.Core.V1.Telemetry.TelemetryTypeFlag.Metrics))
                {
                    telTypeFlagList.Add("METRICS");
                }
                if (endpoint.TelemetryTypeFlag.HasFlag(Design.ORiN3.Provider.Core.V1.Telemetry.TelemetryTypeFlag.Trace))
                {
                    telTypeFlagList.Add("TRACE");
                }

                // The literal 0 stands for no flags, since an empty join would leave the argument
                // missing.
                string telemetryTypeFlagStr = "0";
                if (telTypeFlagList.Any())
                {
                    telemetryTypeFlagStr = string.Join(" | ", telTypeFlagList.Select(x => $@"{nameof(Design.ORiN3.Provider.Core.V1.Telemetry.TelemetryTypeFlag)}.{x}"));
                }

                // The proxy setting is always emitted as NONE, whatever the endpoint data holds.
                string proxySettingStr = $@"{nameof(Design.ORiN3.Provider.Core.V1.Telemetry.ProxySetting)}.NONE";

                // A null proxy address becomes an empty string, so the quoted argument never reads as
                // None.
                string proxyAddrStr = !string.IsNullOrEmpty(endpoint.ProxyAddress) ? endpoint.ProxyAddress : string.Empty;

                string protoTypeStr = $@"{nameof(Design.ORiN3.Provider.Core.V1.Telemetry.TelemetryProtocolType)}.{ToUpperSnakeCase(endpoint.ProtocolType.ToString())}";

                return $@"TelemetryEndpoint(""{endpoint.Uri}"", {telemetryTypeFlagStr}, {proxySettingStr}, ""{proxyAddrStr}"", {protoTypeStr}, b"""")";
            }));
        }

        /// <summary>
        ///    Generates code for controller resources.
        /// </summary>
        public string GenerateControllerCode(IORiN3ControllerData controllerData)
        {
            return $@"# Create object
controller_object = await parent_object.create_controller(
    name=""{controllerData.Name}"",
    type_name=""{controllerData.Type}"",
    option=""{StringEscape(controllerData.Option)}"")

# Connect
await controller_object.connect()

# TODO: Add processing from here on down if necessary.

# Disconnect
await controller_object.disconnect()

# Delete object
await controller_object.delete()";
        }

        /// <summary>
        ///    Generates code for module resources.
        /// </summary>
        public string GenerateModuleCode(IORiN3ModuleData moduleData)
        {
            return $@"# Create object
module_object = await parent_object.create_module(
    name=""{moduleData.Name}"",
    type_name=""{moduleData.Type}"",
    option=""{StringEscape(moduleData.Option)}"")

# TODO: Add processing from here on down if necessary.

# Delete object
await module_object.delete()";
        }

        /// <summary>
        ///    Generates code for event resources.
        /// </summary>
        public string GenerateEventCode(IORiN3EventData eventData)
        {
            return $@"# Create object
event_object = await parent_object.create_event(
    name=""{eventData.Name}"",
    type_name=""{eventData.Type}"",
    option=""{StringEscape(eventData.Option)}"")


def on_event(event_parameters):
    # TODO: Callback when event occurs
    pass


# Subscribe
subscription_key = event_object.subscribe(on_event)

# Unsubscribe
event_object.unsubscribe(subscription_key)

# Delete object
await event_object.delete()";
        }

        /// <summary>
        ///    Generates code for file resources.
        /// </summary>
        public string GenerateFileCode(IORiN3FileData fileData)
        {
            return $@"# Create object
file_object = await parent_object.create_file(
    name=""{fileData.Name}"",
    type_name=""{fileData.Type}"",
    option=""{StringEscape(fileData.Option)}"")

# Open
await file_object.open()

# TODO: Add processing from here on down if necessary.

# Close
await file_object.close()

# Delete object
await file_object.delete()";
        }

        /// <summary>
        ///    Generates code for job resources.
        /// </summary>
        public string GenerateJobCode(IORiN3JobData jobData)
        {
            return $@"# Create object
job_object = await parent_object.create_job(
    name=""{jobData.Name}"",
    type_name=""{jobData.Type}"",
    option=""{StringEscape(jobData.Option)}"")

# Start
await job_object.start()

# TODO: Add processing from here on down if necessary.

# Stop
await job_object.stop()

# Delete object
await job_object.delete()";
        }

        /// <summary>
        ///    Generates code for stream resources.
        /// </summary>
        public string GenerateStreamCode(IORiN3StreamData streamData)
        {
            return $@"# Create object
stream_object = await parent_object.create_stream(
    name=""{streamData.Name}"",
    type_name=""{streamData.Type}"",
    option=""{StringEscape(streamData.Option)}"")

# Open
await stream_object.open()

# TODO: Add processing from here on down if necessary.

# Close
await stream_object.close()

# Delete object
await stream_object.delete()";
        }

        /// <summary>
        ///    Generates code for variable resources.
        /// </summary>
        public string GenerateVariableCode(IORiN3VariableData variableData)
        {
            // Python has no generic methods, so the value type the C# code gives as the type argument is
            // passed as an argument.
            return $@"# Create object
variable_object = await parent_object.create_variable(
    name=""{variableData.Name}"",
    type_name=""{variableData.Type}"",
    option=""{StringEscape(variableData.Option)}"",
    value_type={ToPythonValueType(variableData.ValueType)})

# Get value
value = await variable_object.get_value()

# Delete object
await variable_object.delete()";
        }

        /// <summary>
        /// Indents every line of a helper's output into the body of main().
        /// </summary>
        private static string Indent(string code)
        {
            return string.Join("\n", code.Split('\n').Select(line => line.Length == 0 ? line : "    " + line));
        }

        private static string ToPythonBool(bool value) => value ? "True" : "False";

        /// <summary>
        /// Spells an enum member name as Python enums are written: "HttpProtobuf" becomes "HTTP_PROTOBUF"
        /// and "Information" becomes "INFORMATION".
        /// </summary>
        private static string ToUpperSnakeCase(string name)
        {
            var builder = new StringBuilder();
            for (var i = 0; i < name.Length; i++)
            {
                if (i > 0 && char.IsUpper(name[i]) && (char.IsLower(name[i - 1]) || (i + 1 < name.Length && char.IsLower(name[i + 1]))))
                {
                    builder.Append('_');
                }
                builder.Append(char.ToUpperInvariant(name[i]));
            }
            return builder.ToString();
        }

        /// <summary>
        /// This escapes only what would break the emitted Python string literal. The backslash must be
        /// replaced first, or else the backslashes added for quotes would be doubled again. For example,
        /// a"b\c becomes a\"b\\c.
        /// </summary>
        private static string StringEscape(string json)
        {
            return json
                .Replace("\\", "\\\\") // Backward slash
                .Replace("\"", "\\\""); // Double quotation
        }

        /// <summary>
        ///    Converts an ORiN3 data type to the value type argument of create_variable.
        /// </summary>
        /// <exception cref="NotImplementedException"></exception>
        private static string ToPythonValueType(ORiN3VariableValueType valueType)
        {
            // Any value not listed here throws instead of emitting code that would not run.
            switch (valueType)
            {
                case ORiN3VariableValueType.Bool: return "ORiN3ValueType.BOOL";
                case ORiN3VariableValueType.Int8: return "ORiN3ValueType.INT8";
                case ORiN3VariableValueType.UInt8: return "ORiN3ValueType.UINT8";
                case ORiN3VariableValueType.Int16: return "ORiN3ValueType.INT16";
                case ORiN3VariableValueType.UInt16: return "ORiN3ValueType.UINT16";
                case ORiN3VariableValueType.Int32: return "ORiN3ValueType.INT32";
                case ORiN3VariableValueType.UInt32: return "ORiN3ValueType.UINT32";
                case ORiN3VariableValueType.Int64: return "ORiN3ValueType.INT64";
                case ORiN3VariableValueType.UInt64: return "ORiN3ValueType.UINT64";
                case ORiN3VariableValueType.Float: return "ORiN3ValueType.FLOAT";
                case ORiN3VariableValueType.Double: return "ORiN3ValueType.DOUBLE";
                case ORiN3VariableValueType.DateTime: return "ORiN3ValueType.DATETIME";
                case ORiN3VariableValueType.String: return "ORiN3ValueType.STRING";
                case ORiN3VariableValueType.NullableBool: return "ORiN3ValueType.NULLABLE_BOOL";
                case ORiN3VariableValueType.NullableInt8: return "ORiN3ValueType.NULLABLE_INT8";
                case ORiN3VariableValueType.NullableUInt8: return "ORiN3ValueType.NULLABLE_UINT8";
                case ORiN3VariableValueType.NullableInt16: return "ORiN3ValueType.NULLABLE_INT16";
                case ORiN3VariableValueType.NullableUInt16: return "ORiN3ValueType.NULLABLE_UINT16";
                case ORiN3VariableValueType.NullableInt32: return "ORiN3ValueType.NULLABLE_INT32";
                case ORiN3VariableValueType.NullableUInt32: return "ORiN3ValueType.NULLABLE_UINT32";
                case ORiN3VariableValueType.NullableInt64: return "ORiN3ValueType.NULLABLE_INT64";
                case ORiN3VariableValueType.NullableUInt64: return "ORiN3ValueType.NULLABLE_UINT64";
                case ORiN3VariableValueType.NullableFloat: return "ORiN3ValueType.NULLABLE_FLOAT";
                case ORiN3VariableValueType.NullableDouble: return "ORiN3ValueType.NULLABLE_DOUBLE";
                case ORiN3VariableValueType.NullableDateTime: return "ORiN3ValueType.NULLABLE_DATETIME";
                case ORiN3VariableValueType.BoolArray: return "ORiN3ValueType.BOOL_ARRAY";
                case ORiN3VariableValueType.Int8Array: return "ORiN3ValueType.INT8_ARRAY";
                case ORiN3VariableValueType.UInt8Array: return "ORiN3ValueType.UINT8_ARRAY";
                case ORiN3VariableValueType.Int16Array: return "ORiN3ValueType.INT16_ARRAY";
                case ORiN3VariableValueType.UInt16Array: return "ORiN3ValueType.UINT16_ARRAY";
                case ORiN3VariableValueType.Int32Array: return "ORiN3ValueType.INT32_ARRAY";
                case ORiN3VariableValueType.UInt32Array: return "ORiN3ValueType.UINT32_ARRAY";
                case ORiN3VariableValueType.Int64Array: return "ORiN3ValueType.INT64_ARRAY";
                case ORiN3VariableValueType.UInt64Array: return "ORiN3ValueType.UINT64_ARRAY";
                case ORiN3VariableValueType.FloatArray: return "ORiN3ValueType.FLOAT_ARRAY";
                case ORiN3VariableValueType.DoubleArray: return "ORiN3ValueType.DOUBLE_ARRAY";
                case ORiN3VariableValueType.DateTimeArray: return "ORiN3ValueType.DATETIME_ARRAY";
                case ORiN3VariableValueType.StringArray: return "ORiN3ValueType.STRING_ARRAY";
                case ORiN3VariableValueType.NullableBoolArray: return "ORiN3ValueType.NULLABLE_BOOL_ARRAY";
                case ORiN3VariableValueType.NullableInt8Array: return "ORiN3ValueType.NULLABLE_INT8_ARRAY";
                case ORiN3VariableValueType.NullableUInt8Array: return "ORiN3ValueType.NULLABLE_UINT8_ARRAY";
                case ORiN3VariableValueType.NullableInt16Array: return "ORiN3ValueType.NULLABLE_INT16_ARRAY";
                case ORiN3VariableValueType.NullableUInt16Array: return "ORiN3ValueType.NULLABLE_UINT16_ARRAY";
                case ORiN3VariableValueType.NullableInt32Array: return "ORiN3ValueType.NULLABLE_INT32_ARRAY";
                case ORiN3VariableValueType.NullableUInt32Array: return "ORiN3ValueType.NULLABLE_UINT32_ARRAY";
                case ORiN3VariableValueType.NullableInt64Array: return "ORiN3ValueType.NULLABLE_INT64_ARRAY";
                case ORiN3VariableValueType.NullableUInt64Array: return "ORiN3ValueType.NULLABLE_UINT64_ARRAY";
                case ORiN3VariableValueType.NullableFloatArray: return "ORiN3ValueType.NULLABLE_FLOAT_ARRAY";
                case ORiN3VariableValueType.NullableDoubleArray: return "ORiN3ValueType.NULLABLE_DOUBLE_ARRAY";
                case ORiN3VariableValueType.NullableDateTimeArray: return "ORiN3ValueType.NULLABLE_DATETIME_ARRAY";
                case ORiN3VariableValueType.JsonObject: return "ORiN3ValueType.OBJECT";
                default: throw new NotImplementedException();
            }
        }
    }
}
