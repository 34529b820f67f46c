/*
 * Round-trips a settings object through the persistence library. SampleGetter exposes a Settings
 * instance element by element, the Serializer turns it into JSON through JsonFormatter, and
 * reading feeds the JSON into a SampleSetter that fills a new Settings. The attributes on the
 * element enums give each value its type, range, required flag and child enum, and the reader
 * enforces them. Proxy nests a second enum, so both the getter and the setter hand out a child
 * object for it. GetSettingsFile points the common application data folder at a temporary root
 * just long enough to compute the file path, and Dispose removes that root.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using Galvolix.CommonUtilities;
using Galvolix.CommonUtilities.IO.Persistence;
using Galvolix.CommonUtilities.IO.Persistence.DataAttribute;
using Galvolix.CommonUtilities.IO.Persistence.Exceptions;
using Xunit;

namespace ORiN3.Suite.Tests.CommonUtilities
{
    /// <summary>
    /// A settings file written and read back the way the programs do it: an element enum marked
    /// with the persistence attributes, a getter and a setter, the Serializer and a JSON formatter
    /// built on ObjectDictionaryConverter, the text kept under a SettingFolder.
    /// </summary>
    public class SettingsPersistenceTests : IDisposable
    {
        /// <summary>
        /// Port must lie between 1 and 65535 and must be present, RetryCount must lie between 0 and
        /// 10, Password must not appear as plain text in the file, and Proxy is a nested object
        /// described by ProxyElem.
        /// </summary>
        public enum SampleElem
        {
            [StringValue(64)]
            Name,

            [Int32Value(1, 65535), Required]
            Port,

            [BoolValue]
            IsEnabled,

            [EncriptionStringValue]
            Password,

            [Child(typeof(ProxyElem))]
            Proxy,

            [UInt8Value(0, 10)]
            RetryCount,
        }

        /// <summary>
        /// Used only by the 64-bit read test, which builds its own converter for it; JsonFormatter
        /// does not register it.
        /// </summary>
        public enum CounterElem
        {
            [UInt64Value]
            Total,

            [Int64Value]
            Offset,
        }

        public enum ProxyElem
        {
            [StringValue]
            Address,

            [BoolValue]
            IsEnabled,
        }

        private sealed class JsonFormatter : IFormatter
        {
            /// <summary>
            /// Each element enum needs its own ObjectDictionaryConverter because the nested Proxy
            /// object is read and written as a dictionary keyed by ProxyElem. The tests that edit
            /// the file text rely on WriteIndented producing "Key": value with one space after the
            /// colon, and on keys keeping the enum member names.
            /// </summary>
            private readonly JsonSerializerOptions _options = new()
            {
                AllowTrailingCommas = true,
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                ReadCommentHandling = JsonCommentHandling.Skip,
                WriteIndented = true,
                Converters =
                {
                    new ObjectDictionaryConverter<SampleElem>(),
                    new ObjectDictionaryConverter<ProxyElem>(),
                },
            };

            public string Serialize<T>(T data) => JsonSerializer.Serialize(data, _options);

            public T Deserialize<T>(string data) => JsonSerializer.Deserialize<T>(data, _options);
        }

        /// <summary>
        /// Holds every value in one flat object. The proxy's two values live here too, so the
        /// top-level and proxy getters and setters all share one instance. Defaulted records, in
        /// order, the elements the reader reported as missing.
        /// </summary>
        private sealed class Settings
        {
            public string Name = string.Empty;
            public int Port;
            public bool IsEnabled;
            public string Password = string.Empty;
            public string ProxyAddress = string.Empty;
            public bool ProxyIsEnabled;
            public byte RetryCount;
            public List<SampleElem> Defaulted { get; } = new();
        }

        private sealed class SampleGetter : IDataGetter<SampleElem>
        {
            private readonly Settings _settings;

            public SampleGetter(Settings settings) => _settings = settings;

            /// <summary>
            /// Returns the raw value of each element. For Proxy it returns a ProxyGetter over the
            /// same Settings, which the serializer writes as a child object.
            /// </summary>
            public object Get(SampleElem dataType) => dataType switch
            {
                SampleElem.Name => _settings.Name,
                SampleElem.Port => _settings.Port,
                SampleElem.IsEnabled => _settings.IsEnabled,
                SampleElem.Password => _settings.Password,
                SampleElem.Proxy => new ProxyGetter(_settings),
                SampleElem.RetryCount => _settings.RetryCount,
                _ => throw new ArgumentOutOfRangeException(nameof(dataType)),
            };
        }

        private sealed class ProxyGetter : IDataGetter<ProxyElem>
        {
            private readonly Settings _settings;

            public ProxyGetter(Settings settings) => _settings = settings;

            public object Get(ProxyElem dataType) => dataType switch
            {
                ProxyElem.Address => _settings.ProxyAddress,
                ProxyElem.IsEnabled => _settings.ProxyIsEnabled,
                _ => throw new ArgumentOutOfRangeException(nameof(dataType)),
            };
        }

        private sealed class SampleSetter : IDataSetter<SampleElem>
        {
            /// <summary>
            /// Each setter starts from a fresh Settings, so any value that reading does not set
            /// keeps its initializer default.
            /// </summary>
            public Settings Settings { get; } = new();

            public void Set(SampleElem dataType, object value)
            {
                // Proxy has no case here because its values arrive through the child setter
                // returned by GetChildDataSetter.
                switch (dataType)
                {
                    case SampleElem.Name: Settings.Name = (string)value; break;
                    case SampleElem.Port: Settings.Port = (int)value; break;
                    case SampleElem.IsEnabled: Settings.IsEnabled = (bool)value; break;
                    case SampleElem.Password: Settings.Password = (string)value; break;
                    case SampleElem.RetryCount: Settings.RetryCount = (byte)value; break;
                    default: throw new ArgumentOutOfRangeException(nameof(dataType));
                }
            }

            public void SetDefault(SampleElem dataType) => Settings.Defaulted.Add(dataType);

            /// <summary>
            /// The cast goes through object because ProxySetter is an IDataSetter&lt;ProxyElem&gt;
            /// while S is generic. It succeeds only when S is ProxyElem, which holds here because
            /// Proxy is the only Child element.
            /// </summary>
            public IDataSetter<S> GetChildDataSetter<S>(SampleElem parentEnumElement)
                => (IDataSetter<S>)(object)new ProxySetter(Settings);
        }

        private sealed class ProxySetter : IDataSetter<ProxyElem>
        {
            private readonly Settings _settings;

            public ProxySetter(Settings settings) => _settings = settings;

            public void Set(ProxyElem dataType, object value)
            {
                if (dataType == ProxyElem.Address) _settings.ProxyAddress = (string)value;
                else _settings.ProxyIsEnabled = (bool)value;
            }

            /// <summary>
            /// Missing proxy values are ignored, so only top-level elements ever appear in
            /// Defaulted.
            /// </summary>
            public void SetDefault(ProxyElem dataType)
            {
            }

            public IDataSetter<S> GetChildDataSetter<S>(ProxyElem parentEnumElement)
                => throw new NotSupportedException();
        }

        private readonly string _root = Path.Combine(Path.GetTempPath(), "cu-settings-" + Guid.NewGuid().ToString("N"));
        private readonly Serializer _serializer = new();
        private readonly JsonFormatter _formatter = new();

        public void Dispose()
        {
            if (Directory.Exists(_root))
            {
                Directory.Delete(_root, true);
            }
        }

        private FileInfo GetSettingsFile()
        {
            // The environment variable is process-wide, so it is restored in finally. The path is
            // computed while the override is in place, which the StartsWith check in the first
            // test confirms.
            var previous = Environment.GetEnvironmentVariable(CommonApplicationDataFolder.BaseFolderVariable);
            Environment.SetEnvironmentVariable(CommonApplicationDataFolder.BaseFolderVariable, _root);
            try
            {
                var folder = new SettingFolder("VALDERIA IoT", "1674FE1FA77C4C6083D31C4B38BCB9C1", "ORiN3.Test");
                return new FileInfo(folder.GetChildPath("1.0", "settings.json"));
            }
            finally
            {
                Environment.SetEnvironmentVariable(CommonApplicationDataFolder.BaseFolderVariable, previous);
            }
        }

        private void Write(FileInfo file, Settings settings)
        {
            var json = _serializer.Serialize(new SampleGetter(settings), _formatter);
            // On the first write the folder under the temporary root does not exist yet.
            file.Directory!.Create();
            File.WriteAllText(file.FullName, json);
        }

        private SampleSetter Read(FileInfo file)
        {
            var setter = new SampleSetter();
            _serializer.Deserialize(File.ReadAllText(file.FullName), setter, _formatter);
            return setter;
        }

        [Fact]
        public void SettingsFileIsWrittenUnderTheOverriddenFolderAndReadBack()
        {
            var file = GetSettingsFile();
            Assert.StartsWith(_root, file.FullName);

            var written = new Settings
            {
                Name = "engine",
                Port = 17103,
                IsEnabled = true,
                Password = "p@ss word",
                ProxyAddress = "http://127.0.0.1:8080",
                ProxyIsEnabled = true,
                RetryCount = 3,
            };
            Write(file, written);

            var text = File.ReadAllText(file.FullName);
            // The plain password must be absent from the file text, and the read below shows it is
            // restored on reading.
            Assert.DoesNotContain("p@ss word", text);

            var read = Read(file).Settings;
            Assert.Equal("engine", read.Name);
            Assert.Equal(17103, read.Port);
            Assert.True(read.IsEnabled);
            Assert.Equal("p@ss word", read.Password);
            Assert.Equal("http://127.0.0.1:8080", read.ProxyAddress);
            Assert.True(read.ProxyIsEnabled);
            Assert.Equal((byte)3, read.RetryCount);
            // Every element was present in the file, so the reader asked for no default.
            Assert.Empty(read.Defaulted);
        }

        [Fact]
        public void ValueOutsideItsRangeIsRefusedOnReading()
        {
            var file = GetSettingsFile();
            Write(file, new Settings { Name = "a", Port = 80 });
            // The replacement only matches the indented form "Port": 80. 70000 is above Port's
            // limit of 65535, so reading must throw. If the text did not match, the file would
            // still hold 80 and the assertion would fail.
            File.WriteAllText(file.FullName, File.ReadAllText(file.FullName).Replace("\"Port\": 80", "\"Port\": 70000"));

            Assert.Throws<SerializedValueOutOfRangeException>(() => Read(file));
        }

        [Fact]
        public void MissingElementTakesItsDefaultAndMissingRequiredElementFails()
        {
            var file = GetSettingsFile();
            Write(file, new Settings { Name = "a", Port = 80 });
            var json = File.ReadAllText(file.FullName);

            // Removing the whole entry, comma included, keeps the JSON valid because other
            // elements follow Name. The reader then calls SetDefault for Name alone.
            File.WriteAllText(file.FullName, json.Replace("\"Name\": \"a\",", string.Empty));
            Assert.Equal(new[] { SampleElem.Name }, Read(file).Settings.Defaulted);

            File.WriteAllText(file.FullName, json.Replace("\"Port\": 80,", string.Empty));
            // This starts again from the unedited text, so Name is present. Port carries Required,
            // so its absence fails the read instead of falling back to a default.
            Assert.Throws<InvalidOperationException>(() => Read(file));
        }

        [Fact]
        public void UnknownElementHoldingAnObjectIsSkippedOnReading()
        {
            var file = GetSettingsFile();
            Write(file, new Settings { Name = "a", Port = 80 });
            var json = File.ReadAllText(file.FullName);
            var brace = json.IndexOf('{');
            // Inserts an unknown Extra element holding an object with an array right after the
            // opening brace. The trailing comma lets the original members follow, and the reader
            // must skip the whole value and still read Name and Port.
            File.WriteAllText(file.FullName, json.Substring(0, brace + 1) + " \"Extra\": { \"Name\": \"x\", \"List\": [1, 2] }," + json.Substring(brace + 1));

            var read = Read(file).Settings;
            Assert.Equal("a", read.Name);
            Assert.Equal(80, read.Port);
        }

        [Fact]
        public void SixtyFourBitElementsHoldingNumbersAreRead()
        {
            var options = new JsonSerializerOptions { Converters = { new ObjectDictionaryConverter<CounterElem>() } };

            // 18446744073709551615 is ulong.MaxValue and does not fit a long, and -5000000000 is
            // below int.MinValue. Each value must therefore be read as the type its attribute
            // names, ulong and long, and boxed as that type for the object comparisons below.
            var data = JsonSerializer.Deserialize<IDictionary<CounterElem, object>>("{ \"Total\": 18446744073709551615, \"Offset\": -5000000000 }", options);

            Assert.Equal((object)ulong.MaxValue, data[CounterElem.Total]);
            Assert.Equal((object)-5000000000L, data[CounterElem.Offset]);
        }
    }
}
