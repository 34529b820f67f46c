/*
 * Turns ORiN3 settings into C# source text that a user can paste into a top-level program.
 * GenerateRootObjectCode emits the main script: it connects to the Remote Engine, wakes the
 * provider, reads back the provider's actual port and attaches the root object. The private
 * helpers supply the channel setup, the telemetry endpoint list and the dictionary literal it
 * needs. The per-resource methods emit snippets that rely on names the root script or the caller
 * declares, such as cts and parentObject. The emitted names must stay consistent between
 * templates, for example remoteEngineGrpcOptions and providerPort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Design.ORiN3.Configurator.Model.CodeGenerator;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Telemetry;

namespace ORiN3.Configurator.Model.CodeGenerator.Generators
{
    /// <remarks>
    ///   Class that generates C# code.
    /// <remarks>
    internal class CSharpCodeGenerator : ICodeGenerator
    {
        /// <summary>
        /// CodeGeneratorProvider picks the last registered ICodeGenerator whose Language equals
        /// this value, so this property is how this class gets chosen for C#.
        /// </summary>
        public SupportedCodeLanguages Language => SupportedCodeLanguages.CSharp;

        /// <summary>
        ///    Generates code for the root object configured in the setting file.
        /// </summary>
        public string GenerateRootObjectCode(IORiN3Data orin3Data, IORiN3RootObjectData rootObjectData)
        {
            // Builds the provider endpoint only to read back a normalised host and port for the
            // template. When port auto-allocation is enabled, port 0 is emitted instead of the
            // configured port.
            var rootURIBuilder = new UriBuilder()
            {
                Scheme = rootObjectData.Protocol == ProtocolType.Https ? Uri.UriSchemeHttps : Uri.UriSchemeHttp,
                Host = rootObjectData.Host,
                Port = rootObjectData.PortAutoAllocationEnabled ? 0 : rootObjectData.Port,
            };
            // True only for a non-Http Remote Engine with a non-empty certificate file: Https with
            // "client.pfx" gives true, Http with the same file gives false. The same flag goes to
            // both channel helpers, so the provider snippet only reuses remoteEngineGrpcOptions
            // when the Remote Engine snippet declared it.
            var remoteEngineWithSecureAndClientCert = orin3Data.Protocol != ProtocolType.Http && !string.IsNullOrEmpty(orin3Data.CertificateFile);

            // In this verbatim interpolated string, {{ }} emits literal braces and "" emits a
            // single quote. The protocol is emitted as its int value and the booleans are lowered
            // to the C# literals true/false. In the emitted code, providerPort is taken from the
            // first endpoint URI whose host equals the configured host, so First throws at run
            // time if none match.
            return $@"using Design.ORiN3.Provider.Core.V1.Telemetry;
using Message.Client.ORiN3.Provider.V1;
using Message.Client.ORiN3.RemoteEngine.V1;

using var cts = new CancellationTokenSource();

// Connect to Remote Engine
{GenerateRemoteEngineChannelCode(orin3Data, remoteEngineWithSecureAndClientCert)}
using var remoteEngine = await RemoteEngine.AttachAsync(remoteEngineChannel, uint.MaxValue, cts.Token).ConfigureAwait(false);

// Launching Provider
var providerEndpoints = new ProviderEndpoint[] {{ new ProviderEndpoint({(int)rootObjectData.Protocol}, ""{rootURIBuilder.Host}"", {rootURIBuilder.Port}, Array.Empty<byte>()) }};
var telemetryEndpoints = new TelemetryEndpoint[] {{ {GenerateTelemetryEndpointsCode(rootObjectData.TelemetryEndpoints)} }};
var telemetryAttributes = new Dictionary<string, string> {{ }};
var telemetryOption = new TelemetryOption({rootObjectData.UseRemoteEngineTelemetrySetting.ToString().ToLower()}, telemetryEndpoints, telemetryAttributes);
var extensions = new Dictionary<string, string> {{ {GenerateDictionaryElemCode(rootObjectData.Extension.Select(it => new KeyValuePair<string, string>(it.Key, it.Value)))} }};
var wakeupProviderResult = await remoteEngine.WakeupProviderAsync(
    id: ""{rootObjectData.ProviderId}"",
    version: ""{rootObjectData.Version}"",
    threadSafeMode: {rootObjectData.IsThreadSafeMode.ToString().ToLower()},
    endpoints: providerEndpoints,
    logLevel: ORiN3LogLevel.{rootObjectData.LogLevel},
    telemetryOption: telemetryOption,
    extension: extensions,
    token: cts.Token).ConfigureAwait(false);

var providerPort = wakeupProviderResult.ProviderInformation.EndPoints
    .Where(x => Uri.TryCreate(x.Uri, UriKind.Absolute, out _))
    .Select(x => new Uri(x.Uri))
    .First(x => x.Host == ""{rootURIBuilder.Host}"")
    .Port;

// Attach RootObject
{GenerateProviderChannelCode(rootObjectData, remoteEngineWithSecureAndClientCert)}
using var rootObject = await ORiN3RootObject.AttachAsync(providerChannel, uint.MaxValue, cts.Token).ConfigureAwait(false);

// TODO: Add processing from here on down if necessary.



// Shutdown Provider
await rootObject.ShutdownAsync(cts.Token).ConfigureAwait(false);";
        }

        private static string GenerateRemoteEngineChannelCode(IORiN3Data orin3Data, bool secureWithClientAuth)
        {
            var remoteEngineUriBuilder = new UriBuilder()
            {
                Scheme = orin3Data.Protocol == ProtocolType.Https ? Uri.UriSchemeHttps : Uri.UriSchemeHttp,
                Host = orin3Data.Host,
                Port = orin3Data.Port
            };

            // Only this branch declares remoteEngineGrpcOptions, which
            // GenerateProviderChannelCode's middle branch refers to.
            if (secureWithClientAuth)
            {
                // The certificate path is placed in a verbatim literal (@""), so backslashes in a
                // path need no escaping. The password is emitted as an empty placeholder.
                return $@"using var remoteEngineCertificate = new X509Certificate2(
    fileName: @""{orin3Data.CertificateFile}"",
    password: """"); // TODO: Enter the correct password.
var remoteEngineHttpHandler = new HttpClientHandler();
remoteEngineHttpHandler.ClientCertificates.Add(remoteEngineCertificate);
var remoteEngineGrpcOptions = new Grpc.Net.Client.GrpcChannelOptions {{ HttpClient = new HttpClient(remoteEngineHttpHandler) }};
using var remoteEngineChannel = Grpc.Net.Client.GrpcChannel.ForAddress(""{remoteEngineUriBuilder.Uri}"", remoteEngineGrpcOptions);";
            }
            else
            {
                // Without client certificate authentication, the channel is created with default
                // options.
                return $@"using var remoteEngineChannel = Grpc.Net.Client.GrpcChannel.ForAddress(""{remoteEngineUriBuilder.Uri}"");";
            }
        }

        /// <summary>
        /// Picks one of three provider channel forms. In every form, {{providerPort}} becomes
        /// {providerPort} inside an emitted interpolated string, so the port is resolved at run
        /// time from the wakeup result. Scheme and host are fixed when the code is generated.
        /// </summary>
        private static string GenerateProviderChannelCode(IORiN3RootObjectData rootObjectData, bool remoteEngineWithSecureAndClientCert)
        {
            var rootURIBuilder = new UriBuilder()
            {
                Scheme = rootObjectData.Protocol == ProtocolType.Https ? Uri.UriSchemeHttps : Uri.UriSchemeHttp,
                Host = rootObjectData.Host,
                Port = rootObjectData.PortAutoAllocationEnabled ? 0 : rootObjectData.Port,
            };

            // The secure forms require both a non-Http provider and a Remote Engine that uses a
            // client certificate. Every other combination falls through to the plain channel.
            if (rootObjectData.Protocol != ProtocolType.Http && remoteEngineWithSecureAndClientCert)
            {
                // The provider's own certificate is used only when it is both requested and given
                // as a non-empty path.
                if (rootObjectData.SpecifyCertificate && !string.IsNullOrEmpty(rootObjectData.CertificateFile))
                {
                    // Mirrors the Remote Engine certificate snippet under provider-prefixed names,
                    // so both can coexist in the same generated script.
                    return $@"using var providerCertificate = new X509Certificate2(
    fileName: @""{rootObjectData.CertificateFile}"",
    password: """"); // TODO: Enter the correct password.
var providerHttpHandler = new HttpClientHandler();
providerHttpHandler.ClientCertificates.Add(providerCertificate);
var providerGrpcOptions = new Grpc.Net.Client.GrpcChannelOptions {{ HttpClient = new HttpClient(providerHttpHandler) }};
using var providerChannel = Grpc.Net.Client.GrpcChannel.ForAddress($""{rootURIBuilder.Scheme}://{rootURIBuilder.Host}:{{providerPort}}"", providerGrpcOptions);";
                }
                else
                {
                    // Reuses the Remote Engine's options, and with them its HttpClient and client
                    // certificate. This is valid because the outer condition implies the secure
                    // Remote Engine snippet was emitted.
                    return $@"using var providerChannel = Grpc.Net.Client.GrpcChannel.ForAddress($""{rootURIBuilder.Scheme}://{rootURIBuilder.Host}:{{providerPort}}"", remoteEngineGrpcOptions);";
                }
            }
            else
            {
                // Used for an Http provider or when the Remote Engine has no client certificate.
                return $@"using var providerChannel = Grpc.Net.Client.GrpcChannel.ForAddress($""{rootURIBuilder.Scheme}://{rootURIBuilder.Host}:{{providerPort}}"");";
            }
        }

        /// <summary>
        ///    Generates code for Dictionary Element.
        /// </summary>
        private string GenerateDictionaryElemCode(IEnumerable<KeyValuePair<string, string>> dictionary)
        {
            // Each pair becomes a collection initializer entry, and the entries are joined with
            // commas. The pairs a=1 and b=2 give { "a", "1" },{ "b", "2" }. An empty input yields
            // "", which leaves an empty initializer { } in the template. Keys and values are
            // inserted without escaping.
            return string.Join(",", dictionary.Select(keyValuePair => $@"{{ ""{keyValuePair.Key}"", ""{keyValuePair.Value}"" }}"));
        }

        /// <summary>
        ///    Generates code for Telemetry Endpoint definitions.
        /// </summary>
        private string GenerateTelemetryEndpointsCode(IEnumerable<ITelemetryEndpointData> endpoints)
        {
            // Each endpoint becomes one constructor call, and the calls are joined with commas. No
            // endpoints gives an empty array initializer in the root template.
            return string.Join(",", endpoints.Select(endpoint =>
            {
                // The flags are split into named members so the emitted code reads as a symbolic
                // OR expression instead of a number.
                var telTypeFlagList = new List<Design.ORiN3.Provider.Core.V1.Telemetry.TelemetryTypeFlag>();
                if (endpoint.TelemetryTypeFlag.HasFlag(Design.ORiN3.Provider.Core.V1.Telemetry.TelemetryTypeFlag.Log))
                {
                    telTypeFlagList.Add(Design.ORiN3.Provider.Core.V1.Telemetry.TelemetryTypeFlag.Log);
                }
                if (endpoint.TelemetryTypeFlag.HasFlag(Design.ORiN3.Provider.Core.V1.Telemetry.TelemetryTypeFlag.Metrics))
                {
                    telTypeFlagList.Add(Design.ORiN3.Provider.Core.V1.Telemetry.TelemetryTypeFlag.Metrics);
                }
                if (endpoint.TelemetryTypeFlag.HasFlag(Design.ORiN3.Provider.Core.V1.Telemetry.TelemetryTypeFlag.Trace))
                {
                    telTypeFlagList.Add(Design.ORiN3.Provider.Core.V1.Telemetry.TelemetryTypeFlag.Trace);
                }

                // The literal 0 converts implicitly to any enum type in C#, so it stands in for no
                // flags when none of Log, Metrics or Trace is set.
                string telemetryTypeFlagStr = "0";
                if (telTypeFlagList.Any())
                {
                    // Log and Metrics together give "TelemetryTypeFlag.Log |
                    // TelemetryTypeFlag.Metrics". nameof gives the short type name, which the root
                    // template's using directive makes resolvable.
                    telemetryTypeFlagStr = string.Join(" | ", telTypeFlagList.Select(x => $@"{nameof(Design.ORiN3.Provider.Core.V1.Telemetry.TelemetryTypeFlag)}.{x}"));
                }

                // The proxy setting is always emitted as None whatever the endpoint data says,
                // while the proxy address is still passed through.
                string proxySettingStr = $@"{nameof(Design.ORiN3.Provider.Core.V1.Telemetry.ProxySetting)}.{Design.ORiN3.Provider.Core.V1.Telemetry.ProxySetting.None}";

                // A null or empty address becomes an empty string literal in the emitted call.
                string proxyAddrStr = !string.IsNullOrEmpty(endpoint.ProxyAddress) ? endpoint.ProxyAddress : string.Empty;

                // The endpoint's protocol enum member name is emitted after the type name, for
                // example TelemetryProtocolType.<member>.
                string protoTypeStr = $@"{nameof(Design.ORiN3.Provider.Core.V1.Telemetry.TelemetryProtocolType)}.{endpoint.ProtocolType}";

                return $@" new TelemetryEndpoint(""{endpoint.Uri}"", {telemetryTypeFlagStr}, {proxySettingStr}, ""{proxyAddrStr}"", {protoTypeStr}, Array.Empty<byte>())";
            }));
        }

        /// <summary>
        ///    Generates code for controller resources.
        /// </summary>
        public string GenerateControllerCode(IORiN3ControllerData controllerData)
        {
            // The controller snippet runs create, connect, disconnect and then delete, so teardown
            // mirrors setup. It uses cts and parentObject, which the surrounding code must
            // declare. Option is JSON placed inside an ordinary C# string literal, so it goes
            // through JsonEscape.
            return $@"// Create object
var controllerObject = await parentObject.CreateControllerAsync(
    name: ""{controllerData.Name}"",
    typeName: ""{controllerData.Type}"",
    option: ""{JsonEscape(controllerData.Option)}"",
    token: cts.Token).ConfigureAwait(false);

// Connect
await controllerObject.ConnectAsync(cts.Token).ConfigureAwait(false);

// TODO: Add processing from here on down if necessary.

// Disconnect
await controllerObject.DisconnectAsync(cts.Token).ConfigureAwait(false);

// Delete object
await controllerObject.DeleteAsync(cts.Token).ConfigureAwait(false);";
        }

        /// <summary>
        ///    Generates code for module resources.
        /// </summary>
        public string GenerateModuleCode(IORiN3ModuleData moduleData)
        {
            // Modules have no connect or open step, so the snippet only creates and deletes the
            // object.
            return $@"// Create object
var moduleObject = await parentObject.CreateModuleAsync(
    name: ""{moduleData.Name}"",
    typeName: ""{moduleData.Type}"",
    option: ""{JsonEscape(moduleData.Option)}"",
    token: cts.Token).ConfigureAwait(false);

// TODO: Add processing from here on down if necessary.

// Delete object
await moduleObject.DeleteAsync(cts.Token).ConfigureAwait(false);";
        }

        /// <summary>
        ///    Generates code for event resources.
        /// </summary>
        public string GenerateEventCode(IORiN3EventData eventData)
        {
            // Subscribe returns the key that Unsubscribe needs, so the key is kept in
            // subscriptionKey. The doubled braces emit the lambda body.
            return $@"// Create object
var eventObject = await parentObject.CreateEventAsync(
    name: ""{eventData.Name}"",
    typeName: ""{eventData.Type}"",
    option: ""{JsonEscape(eventData.Option)}"",
    token: cts.Token).ConfigureAwait(false);

// Subscribe
var subscriptionKey = eventObject.Subscribe(eventParameters =>
{{
    // TODO: Callback when event occurs
}});

// Unsubscribe
eventObject.Unsubscribe(subscriptionKey);

// Delete object
await eventObject.DeleteAsync(cts.Token).ConfigureAwait(false);";
        }

        /// <summary>
        ///    Generates code for file resources.
        /// </summary>
        public string GenerateFileCode(IORiN3FileData fileData)
        {
            // The file snippet nests Open/Close inside Create/Delete, so the object is closed
            // before it is deleted.
            return $@"// Create object
var fileObject = await parentObject.CreateFileAsync(
    name: ""{fileData.Name}"",
    typeName: ""{fileData.Type}"",
    option: ""{JsonEscape(fileData.Option)}"",
    token: cts.Token).ConfigureAwait(false);

// Open
await fileObject.OpenAsync(cts.Token).ConfigureAwait(false);

// TODO: Add processing from here on down if necessary.

// Close
await fileObject.CloseAsync(cts.Token).ConfigureAwait(false);

// Delete object
await fileObject.DeleteAsync(cts.Token).ConfigureAwait(false);";
        }

        /// <summary>
        ///    Generates code for job resources.
        /// </summary>
        public string GenerateJobCode(IORiN3JobData jobData)
        {
            // The job snippet follows the same nesting, with Start/Stop inside Create/Delete.
            return $@"// Create object
var jobObject = await parentObject.CreateJobAsync(
    name: ""{jobData.Name}"",
    typeName: ""{jobData.Type}"",
    option: ""{JsonEscape(jobData.Option)}"",
    token: cts.Token).ConfigureAwait(false);

// Start
await jobObject.StartAsync(cts.Token).ConfigureAwait(false);

// TODO: Add processing from here on down if necessary.

// Stop
await jobObject.StopAsync(cts.Token).ConfigureAwait(false);

// Delete object
await jobObject.DeleteAsync(cts.Token).ConfigureAwait(false);";
        }

        /// <summary>
        ///    Generates code for stream resources.
        /// </summary>
        public string GenerateStreamCode(IORiN3StreamData streamData)
        {
            // The stream snippet has the same shape as the file one: Open/Close inside
            // Create/Delete.
            return $@"// Create object
var streamObject = await parentObject.CreateStreamAsync(
    name: ""{streamData.Name}"",
    typeName: ""{streamData.Type}"",
    option: ""{JsonEscape(streamData.Option)}"",
    token: cts.Token).ConfigureAwait(false);

// Open
await streamObject.OpenAsync(cts.Token).ConfigureAwait(false);

// TODO: Add processing from here on down if necessary.

// Close
await streamObject.CloseAsync(cts.Token).ConfigureAwait(false);

// Delete object
await streamObject.DeleteAsync(cts.Token).ConfigureAwait(false);";
        }

        /// <summary>
        ///    Generates code for variable resources.
        /// </summary>
        public string GenerateVariableCode(IORiN3VariableData variableData)
        {
            // The generic type argument comes from ToCSharpType. An unmapped value type throws
            // NotImplementedException before any text is returned.
            return $@"// Create object
var variableObject = await parentObject.CreateVariableAsync<{ToCSharpType(variableData.ValueType)}>(
    name: ""{variableData.Name}"",
    typeName: ""{variableData.Type}"",
    option: ""{JsonEscape(variableData.Option)}"",
    token: cts.Token).ConfigureAwait(false);

// Get value
var value = await variableObject.GetValueAsync(cts.Token).ConfigureAwait(false);

// Delete object
await variableObject.DeleteAsync(cts.Token).ConfigureAwait(false);";
        }

        /// <summary>
        /// Backslashes are escaped before quotes. The other order would double the backslashes that
        /// the quote step adds. For example {"a":"b\c"} becomes {\"a\":\"b\\c\"}. A null argument
        /// throws NullReferenceException at the first Replace.
        /// </summary>
        private static string JsonEscape(string json)
        {
            return json
                .Replace("\\", "\\\\") // Backward slash
                .Replace("\"", "\\\""); // Double quotation
        }

        /// <summary>
        ///    Converts an ORiN3 data type to a C# type.
        /// </summary>
        /// <exception cref="NotImplementedException"></exception>
        private static string ToCSharpType(ORiN3VariableValueType valueType)
        {
            // Maps each ORiN3 type to a C# keyword or type name. Nullable types add "?", arrays
            // add "[]", and nullable arrays give "T?[]", an array of nullable elements. JsonObject
            // maps to object.
            switch (valueType)
            {
                case ORiN3VariableValueType.Bool: return "bool";
                case ORiN3VariableValueType.Int8: return "sbyte";
                case ORiN3VariableValueType.UInt8: return "byte";
                case ORiN3VariableValueType.Int16: return "short";
                case ORiN3VariableValueType.UInt16: return "ushort";
                case ORiN3VariableValueType.Int32: return "int";
                case ORiN3VariableValueType.UInt32: return "uint";
                case ORiN3VariableValueType.Int64: return "long";
                case ORiN3VariableValueType.UInt64: return "ulong";
                case ORiN3VariableValueType.Float: return "float";
                case ORiN3VariableValueType.Double: return "double";
                case ORiN3VariableValueType.DateTime: return "DateTime";
                case ORiN3VariableValueType.String: return "string";
                case ORiN3VariableValueType.JsonObject: return "object";
                case ORiN3VariableValueType.NullableBool: return "bool?";
                case ORiN3VariableValueType.NullableInt8: return "sbyte?";
                case ORiN3VariableValueType.NullableUInt8: return "byte?";
                case ORiN3VariableValueType.NullableInt16: return "short?";
                case ORiN3VariableValueType.NullableUInt16: return "ushort?";
                case ORiN3VariableValueType.NullableInt32: return "int?";
                case ORiN3VariableValueType.NullableUInt32: return "uint?";
                case ORiN3VariableValueType.NullableInt64: return "long?";
                case ORiN3VariableValueType.NullableUInt64: return "ulong?";
                case ORiN3VariableValueType.NullableFloat: return "float?";
                case ORiN3VariableValueType.NullableDouble: return "double?";
                case ORiN3VariableValueType.NullableDateTime: return "DateTime?";
                case ORiN3VariableValueType.BoolArray: return "bool[]";
                case ORiN3VariableValueType.Int8Array: return "sbyte[]";
                case ORiN3VariableValueType.UInt8Array: return "byte[]";
                case ORiN3VariableValueType.Int16Array: return "short[]";
                case ORiN3VariableValueType.UInt16Array: return "ushort[]";
                case ORiN3VariableValueType.Int32Array: return "int[]";
                case ORiN3VariableValueType.UInt32Array: return "uint[]";
                case ORiN3VariableValueType.Int64Array: return "long[]";
                case ORiN3VariableValueType.UInt64Array: return "ulong[]";
                case ORiN3VariableValueType.FloatArray: return "float[]";
                case ORiN3VariableValueType.DoubleArray: return "double[]";
                case ORiN3VariableValueType.DateTimeArray: return "DateTime[]";
                case ORiN3VariableValueType.StringArray: return "string[]";
                case ORiN3VariableValueType.NullableBoolArray: return "bool?[]";
                case ORiN3VariableValueType.NullableInt8Array: return "sbyte?[]";
                case ORiN3VariableValueType.NullableUInt8Array: return "byte?[]";
                case ORiN3VariableValueType.NullableInt16Array: return "short?[]";
                case ORiN3VariableValueType.NullableUInt16Array: return "ushort?[]";
                case ORiN3VariableValueType.NullableInt32Array: return "int?[]";
                case ORiN3VariableValueType.NullableUInt32Array: return "uint?[]";
                case ORiN3VariableValueType.NullableInt64Array: return "long?[]";
                case ORiN3VariableValueType.NullableUInt64Array: return "ulong?[]";
                case ORiN3VariableValueType.NullableFloatArray: return "float?[]";
                case ORiN3VariableValueType.NullableDoubleArray: return "double?[]";
                case ORiN3VariableValueType.NullableDateTimeArray: return "DateTime?[]";
                // Any value without a case, including one added to the enum later, throws instead
                // of emitting an invalid type name.
                default: throw new NotImplementedException();
            }
        }
    }
}
