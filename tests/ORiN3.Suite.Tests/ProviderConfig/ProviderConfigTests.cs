using System;
using System.IO;
using System.Threading.Tasks;
using ORiN3.Provider.Config;
using Xunit;

namespace ORiN3.Suite.Tests.ProviderConfig
{
    /// <summary>
    /// The provider config as the installer and the Configurator use it: a package's
    /// <c>.orin3providerconfig</c> read and merged with the defaults, and option values checked
    /// against the rules of the config's option schemas.
    /// </summary>
    public class ProviderConfigTests
    {
        private const string ConfigJson = """
            {
              // comments and trailing commas are allowed
              "uniqueId": "2A7C1D44-0B5E-4F7A-9C1E-3D2B6A8F9E01",
              "version": "1.0.0",
              "providerPath": "bin/Standin.Provider.dll",
              "scripts": [ { "os": "linux", "command": "chmod +x run.sh" }, ],
              "classInfos": [
                {
                  "id": "controller", "uniqueId": "C1", "typeName": "Standin.Controller",
                  "orin3ObjectType": "ORiN3Controller", "parents": [ "Root" ],
                  "options": [ { "name": "Port", "default": 502, "rule": { "type": "integer", "minimum": 1, "maximum": 65535 } } ]
                }
              ]
            }
            """;

        [Fact]
        public async Task ReadAndMerge_KeepsWhatTheFileGivesAndFillsTheRest()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "providerconfig-" + Guid.NewGuid()));
            try
            {
                var file = new FileInfo(Path.Combine(folder.FullName, ".orin3providerconfig"));
                await File.WriteAllTextAsync(file.FullName, ConfigJson);

                var read = await ORiN3ProviderConfigReader.ReadAsync(file);
                var merged = await new ORiN3ProviderConfigMerger().MergeAsync(file);

                Assert.Null(read.ActualProviderName);
                Assert.Null(read.Manual);

                Assert.Equal("2A7C1D44-0B5E-4F7A-9C1E-3D2B6A8F9E01", merged.UniqueId);
                Assert.Equal("1.0.0", merged.Version);
                Assert.Equal("Standin.Provider", merged.ActualProviderName);
                Assert.Empty(merged.Manual);
                Assert.Empty(merged.License);
                var script = Assert.Single(merged.Scripts);
                Assert.Equal(("linux", "chmod +x run.sh"), (script.OS, script.Command));
                var classInfo = Assert.Single(merged.ClassInfos);
                Assert.Equal(ClassType.ORiN3Controller, classInfo.Orin3ObjectType);
                Assert.Equal("""{"Port":502}""", merged.GetDefaultOptions(classInfo.Options));
            }
            finally
            {
                folder.Delete(true);
            }
        }

        [Theory]
        [InlineData("integer", null, "502", ORiN3ProviderConfigValidationResult.Valid)]
        [InlineData("integer", null, "5.5", ORiN3ProviderConfigValidationResult.InvalidType)]
        [InlineData("integer", null, "0", ORiN3ProviderConfigValidationResult.TooSmall)]
        [InlineData("integer", null, "65536", ORiN3ProviderConfigValidationResult.TooBig)]
        [InlineData("string", "[a-z]+", "abc1", ORiN3ProviderConfigValidationResult.InvalidPattern)]
        public void Validate_ChecksTypeThenPatternThenRange(string type, string pattern, string value, ORiN3ProviderConfigValidationResult expected)
        {
            var rule = new Rule(type) { Pattern = pattern, Minimum = 1, Maximum = 65535 };

            Assert.Equal(expected, ORiN3ProviderConfigValidator.Validate(value, rule));
        }
    }
}
