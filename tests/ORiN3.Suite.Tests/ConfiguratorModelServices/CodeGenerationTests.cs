/*
 * Checks the C# and Python code that the code generators write for an ORiN3 object tree. Tree uses
 * the project vault of a full configurator provider to build an engine with a root object, one
 * controller, module, event, file, job and stream beneath the root, and a variable beneath the
 * controller. Each test picks a protocol, a certificate and a port mode, asks a generator for the
 * code of one object at a time, and looks for fixed fragments of the expected text. The Python
 * output is also passed to python3 for a syntax check when that program is present.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Design.ORiN3.Configurator.Model.CodeGenerator;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using ORiN3.Suite.Tests.ConfiguratorModel;
using Design.ORiN3.Provider.Core.V1.Telemetry;
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.Model.CodeGenerator;
using Xunit;

namespace ORiN3.Suite.Tests.ConfiguratorModelServices
{
    /// <summary>
    /// 047: the C# and Python code that the object tree's "Generate code" menu copies, for an engine, a root
    /// object and its children.
    /// </summary>
    public class CodeGenerationTests
    {
        /// <summary>
        /// Each call builds a new provider that holds only the code-generator services, and the
        /// tree is built separately.
        /// </summary>
        private static ICodeGeneratorProvider CreateProvider()
            => new ServiceCollection().AddCodeGenerator().BuildServiceProvider().GetRequiredService<ICodeGeneratorProvider>();

        /// <summary>
        /// The object tree as the object explorer builds it in the project: an engine, a root object below it and
        /// one object of each kind below the root object.
        /// </summary>
        private sealed class Tree : IDisposable
        {
            /// <summary>
            /// Each tree gets its own temporary folder and provider, and both are released together
            /// in Dispose.
            /// </summary>
            private readonly TestRootDirectoryLocationProvider _location = new(new Version(1, 2));
            private readonly ServiceProvider _services;

            public Tree(ProtocolType protocol, string certificateFile, bool autoPort)
            {
                _services = ConfiguratorServices.Create(_location);
                var objects = _services.GetRequiredService<IProjectsVault>().GetORiN3Objects();
                Engine = objects.CreateORiN3("Engine1");
                // The same protocol is set on the engine and the root object, so a test switches
                // the whole tree between plain and secure channels at once.
                Engine.Protocol = protocol;
                Engine.Host = "127.0.0.1";
                Engine.Port = 17103;
                Engine.CertificateFile = certificateFile;
                objects.AddORiN3Data(Engine);

                Root = objects.CreateRootObject("Root1");
                Root.Protocol = protocol;
                Root.Host = "127.0.0.1";
                Root.Port = 5500;
                // With auto allocation on, the generated code asks for port 0 rather than the 5500
                // set above, and with it off, 5500 is written.
                Root.PortAutoAllocationEnabled = autoPort;
                Root.ProviderId = "StandIn.Provider";
                Root.Version = "[1.0.0, 2.0.0)";
                Root.IsThreadSafeMode = true;
                Root.LogLevel = "Information";
                Root.UseRemoteEngineTelemetrySetting = false;
                Root.SpecifyCertificate = false;
                Root.AddExtension(Guid.NewGuid(), "mode", "fast");
                Root.AddTelemetryEndpoint("http://127.0.0.1:4317", null, ProxySetting.None, TelemetryTypeFlag.Log | TelemetryTypeFlag.Trace, TelemetryProtocolType.HttpProtobuf);
                // The root object is attached to the engine, the variable goes under the
                // controller, and every other child goes under the root object.
                Engine.AddORiN3RootObjectData(Root);

                Controller = objects.CreateController("Controller1");
                Controller.Type = "StandIn.Controller";
                Controller.Option = ControllerOption;
                Root.AddORiN3ControllerData(Controller);
                Module = objects.CreateModule("Module1");
                Module.Type = "StandIn.Module";
                Module.Option = "{}";
                Root.AddORiN3ModuleData(Module);
                Variable = objects.CreateVariable("Variable1");
                Variable.Type = "StandIn.Variable";
                Variable.Option = "{}";
                // This value type is written as int?[] in C# and as NULLABLE_INT32_ARRAY in
                // Python, as the assertions below expect.
                Variable.ValueType = ORiN3VariableValueType.NullableInt32Array;
                Controller.AddORiN3VariableData(Variable);
                Event = objects.CreateEvent("Event1");
                Event.Type = "StandIn.Event";
                Event.Option = "{}";
                Root.AddORiN3EventData(Event);
                File = objects.CreateFile("File1");
                File.Type = "StandIn.File";
                File.Option = "{}";
                Root.AddORiN3FileData(File);
                Job = objects.CreateJob("Job1");
                Job.Type = "StandIn.Job";
                Job.Option = "{}";
                Root.AddORiN3JobData(Job);
                Stream = objects.CreateStream("Stream1");
                Stream.Type = "StandIn.Stream";
                Stream.Option = "{}";
                Root.AddORiN3StreamData(Stream);
            }

            public IORiN3Data Engine { get; }
            public IORiN3RootObjectData Root { get; }
            public IORiN3ControllerData Controller { get; }
            public IORiN3ModuleData Module { get; }
            public IORiN3VariableData Variable { get; }
            public IORiN3EventData Event { get; }
            public IORiN3FileData File { get; }
            public IORiN3JobData Job { get; }
            public IORiN3StreamData Stream { get; }

            public void Dispose()
            {
                _services.Dispose();
                _location.Dispose();
            }
        }

        /// <summary>
        /// This holds the JSON {"path":"C:\\data"} with two backslash characters. Escaped for a
        /// string literal, each quote becomes \" and each backslash becomes \\, so the generated
        /// text carries four backslashes.
        /// </summary>
        private const string ControllerOption = "{\"path\":\"C:\\\\data\"}";

        [Fact]
        public void CSharpCodeFollowsTheTemplatesForTheObjectTree()
        {
            // The generator is reached through GetCodeGenerator here and through the CSharp and
            // Python properties in later tests, so both routes are used.
            var generator = CreateProvider().GetCodeGenerator(SupportedCodeLanguages.CSharp);

            using var tree = new Tree(ProtocolType.Http, string.Empty, autoPort: true);
            var root = generator.GenerateRootObjectCode(tree.Engine, tree.Root);
            Assert.Contains("using var remoteEngineChannel = Grpc.Net.Client.GrpcChannel.ForAddress(\"http://127.0.0.1:17103/\");", root);
            Assert.Contains("using var remoteEngine = await RemoteEngine.AttachAsync(remoteEngineChannel, uint.MaxValue, cts.Token)", root);
            // Auto allocation: port 0 is asked for and the real port is read back from the wakeup result by host.
            Assert.Contains("new ProviderEndpoint(0, \"127.0.0.1\", 0, Array.Empty<byte>())", root);
            Assert.Contains(".First(x => x.Host == \"127.0.0.1\")", root);
            // The match stops at "ProxySetting.", so the C# check does not depend on which member
            // name is written.
            Assert.Contains("new TelemetryEndpoint(\"http://127.0.0.1:4317\", TelemetryTypeFlag.Log | TelemetryTypeFlag.Trace, ProxySetting.", root);
            Assert.Contains(", \"\", TelemetryProtocolType.HttpProtobuf, Array.Empty<byte>())", root);
            Assert.Contains("var extensions = new Dictionary<string, string> { { \"mode\", \"fast\" } };", root);
            Assert.Contains("id: \"StandIn.Provider\",", root);
            Assert.Contains("version: \"[1.0.0, 2.0.0)\",", root);
            Assert.Contains("threadSafeMode: true,", root);
            Assert.Contains("logLevel: ORiN3LogLevel.Information,", root);
            // The provider channel uses the providerPort variable rather than a fixed number, with
            // plain http because the tree's protocol is Http.
            Assert.Contains("using var providerChannel = Grpc.Net.Client.GrpcChannel.ForAddress($\"http://127.0.0.1:{providerPort}\");", root);
            // EndsWith requires the shutdown call to be the very last text, with nothing such as a
            // trailing newline after it.
            Assert.EndsWith("await rootObject.ShutdownAsync(cts.Token).ConfigureAwait(false);", root);

            var controller = generator.GenerateControllerCode(tree.Controller);
            Assert.Contains("var controllerObject = await parentObject.CreateControllerAsync(", controller);
            Assert.Contains("name: \"Controller1\",", controller);
            // The option JSON is escaped for a C# string literal: quotes and backslashes.
            Assert.Contains("option: \"{\\\"path\\\":\\\"C:\\\\\\\\data\\\"}\",", controller);
            Assert.Contains("await controllerObject.ConnectAsync(cts.Token)", controller);

            var variable = generator.GenerateVariableCode(tree.Variable);
            // The generic argument is the C# type for NullableInt32Array.
            Assert.Contains("await parentObject.CreateVariableAsync<int?[]>(", variable);
            Assert.Contains("var value = await variableObject.GetValueAsync(cts.Token)", variable);

            Assert.Contains("await jobObject.StartAsync(cts.Token)", generator.GenerateJobCode(tree.Job));
            Assert.Contains("var subscriptionKey = eventObject.Subscribe(", generator.GenerateEventCode(tree.Event));
        }

        /// <summary>
        /// A secure engine with a client certificate: the certificate is loaded for the engine channel, and a secure
        /// provider without its own certificate reuses the engine's channel options.
        /// </summary>
        [Fact]
        public void CSharpCodeLoadsTheClientCertificateAndSharesItWithTheProvider()
        {
            var generator = CreateProvider().CSharp;

            using var tree = new Tree(ProtocolType.Https, "/certs/engine.pfx", autoPort: false);
            var root = generator.GenerateRootObjectCode(tree.Engine, tree.Root);

            Assert.Contains("fileName: @\"/certs/engine.pfx\",", root);
            Assert.Contains("using var remoteEngineChannel = Grpc.Net.Client.GrpcChannel.ForAddress(\"https://127.0.0.1:17103/\", remoteEngineGrpcOptions);", root);
            // With auto allocation off, the configured port 5500 appears in the endpoint, unlike
            // the 0 written in the first test.
            Assert.Contains("new ProviderEndpoint(1, \"127.0.0.1\", 5500, Array.Empty<byte>())", root);
            // The provider channel reuses remoteEngineGrpcOptions because the root object sets no
            // certificate of its own.
            Assert.Contains("GrpcChannel.ForAddress($\"https://127.0.0.1:{providerPort}\", remoteEngineGrpcOptions);", root);
        }

        [Fact]
        public void PythonCodeFollowsTheTemplatesForTheObjectTree()
        {
            var generator = CreateProvider().GetCodeGenerator(SupportedCodeLanguages.Python);

            using var tree = new Tree(ProtocolType.Http, string.Empty, autoPort: true);
            var root = generator.GenerateRootObjectCode(tree.Engine, tree.Root);
            // Python channels take host:port with no scheme, and the Http tree gives an insecure
            // channel.
            Assert.Contains("    remote_engine_channel = grpc.aio.insecure_channel(\"127.0.0.1:17103\")", root);
            Assert.Contains("    provider_endpoints = [ProviderEndpoint(0, \"127.0.0.1\", 0, b\"\")]", root);
            Assert.Contains("TelemetryEndpoint(\"http://127.0.0.1:4317\", TelemetryTypeFlag.LOG | TelemetryTypeFlag.TRACE, ProxySetting.NONE, \"\", TelemetryProtocolType.HTTP_PROTOBUF, b\"\")", root);
            Assert.Contains("    extensions = {\"mode\": \"fast\"}", root);
            Assert.Contains("        thread_safe_mode=True,", root);
            Assert.Contains("        log_level=ORiN3LogLevel.INFORMATION,", root);
            Assert.Contains("    provider_channel = grpc.aio.insecure_channel(f\"127.0.0.1:{provider_port}\")", root);
            // The root snippet is a whole script that ends by running main, so it compiles on its
            // own.
            Assert.EndsWith("asyncio.run(main())", root);
            AssertPythonCompiles(root);

            using var secureTree = new Tree(ProtocolType.Https, "/certs/engine.pfx", autoPort: false);
            var secure = generator.GenerateRootObjectCode(secureTree.Engine, secureTree.Root);
            Assert.Contains("pkcs12", secure);
            // The path is written as a raw string, so backslashes in a Windows path are not read
            // as escapes, like the @ literal in the C# output.
            Assert.Contains("    with open(r\"/certs/engine.pfx\", \"rb\") as remote_engine_certificate_file:", secure);
            Assert.Contains("    provider_channel = grpc.aio.secure_channel(f\"127.0.0.1:{provider_port}\", remote_engine_credentials)", secure);
            AssertPythonCompiles(secure);

            var controller = generator.GenerateControllerCode(tree.Controller);
            Assert.Contains("controller_object = await parent_object.create_controller(", controller);
            // Python gets the same escaping as C# here, so the option literal carries the same
            // four backslashes.
            Assert.Contains("    option=\"{\\\"path\\\":\\\"C:\\\\\\\\data\\\"}\")", controller);
            AssertPythonCompiles(controller);

            var variable = generator.GenerateVariableCode(tree.Variable);
            Assert.Contains("    value_type=ORiN3ValueType.NULLABLE_INT32_ARRAY)", variable);
            AssertPythonCompiles(variable);

            // The remaining kinds get only a shape check: each snippet must start with the "#
            // Create object" comment and must compile.
            foreach (var code in new[]
            {
                generator.GenerateModuleCode(tree.Module),
                generator.GenerateEventCode(tree.Event),
                generator.GenerateFileCode(tree.File),
                generator.GenerateJobCode(tree.Job),
                generator.GenerateStreamCode(tree.Stream),
            })
            {
                Assert.StartsWith("# Create object", code);
                AssertPythonCompiles(code);
            }
        }

        /// <summary>
        /// A value type with no counterpart in the client libraries is refused rather than written as code that
        /// does not build.
        /// </summary>
        [Fact]
        public void VariableOfAValueTypeWithoutCodeIsRefused()
        {
            var provider = CreateProvider();
            using var tree = new Tree(ProtocolType.Http, string.Empty, autoPort: false);
            var variable = tree.Variable;
            // The value type is changed after the tree is built, and the generators read it only
            // when called.
            variable.ValueType = ORiN3VariableValueType.ParameterText;

            // Both languages throw NotImplementedException for ParameterText, so neither returns
            // code for it.
            Assert.Throws<NotImplementedException>(() => provider.CSharp.GenerateVariableCode(variable));
            Assert.Throws<NotImplementedException>(() => provider.Python.GenerateVariableCode(variable));
        }

        /// <summary>
        /// Compiles the code with python3 when it is installed (top-level await allowed, as the object snippets
        /// are pasted into an async function).
        /// </summary>
        private static void AssertPythonCompiles(string code)
        {
            // The script only compiles the text read from standard input and never runs it, so the
            // check is syntax only, and the flag lets await appear outside a function.
            ProcessStartInfo startInfo = new("python3", new[] { "-c", "import ast,sys; compile(sys.stdin.read(), '<generated>', 'exec', flags=ast.PyCF_ALLOW_TOP_LEVEL_AWAIT)" })
            {
                RedirectStandardInput = true,
                RedirectStandardError = true,
            };
            Process process;
            try
            {
                // Process.Start throws Win32Exception when python3 cannot be found, and the check
                // then ends without asserting anything.
                process = Process.Start(startInfo);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                return; // python3 is not installed here.
            }
            using (process)
            {
                process.StandardInput.Write(code);
                // Closing standard input lets sys.stdin.read() in the script return, since it
                // otherwise waits for more text.
                process.StandardInput.Close();
                // Standard error is read to its end before waiting, so the child cannot block on a
                // full error pipe while this side waits for it to exit.
                var error = process.StandardError.ReadToEnd();
                Assert.True(process.WaitForExit(30000), "python3 did not end");
                // The message carries python3's error output and the code, so a failure shows both
                // the error and the text that caused it.
                Assert.True(process.ExitCode == 0, error + Environment.NewLine + code);
            }
        }
    }
}
