/*
 * Builds small .nupkg archives in a temporary folder and runs them through the NuGet package
 * validator. The package tests cover an unsigned package, a signature entry that does not decode,
 * a file that is not a zip and a path with no file. The framework tests parse a target framework
 * moniker with FrameworkVersionParser and pass the parsed version to
 * FrameworkVersionCompatibilityChecker together with lists of installed runtime versions. The
 * constructor creates the folder and Dispose deletes it recursively, so each test instance works
 * in a folder of its own.
 */
using System;
using System.IO;
using System.IO.Abstractions;
using System.IO.Compression;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Galvolix.CommonUtilities.Packaging;
using Xunit;

namespace ORiN3.Suite.Tests.CommonUtilities
{
    /// <summary>
    /// The provider package checks of the installer: the signature check of a .nupkg and the
    /// target framework of a provider matched against the installed runtimes.
    /// </summary>
    public class PackagingTests : IDisposable
    {
        /// <summary>
        /// The folder name carries a fresh GUID for each instance, and xUnit creates one instance
        /// per test, so tests never share or collide on package files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "cu-packaging-" + Guid.NewGuid().ToString("N"));

        public PackagingTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Writes a minimal package: a nuspec, an empty provider config under lib/net10.0, and a
        /// .signature.p7s entry only when signatureContent is not null, so passing null yields an
        /// unsigned package. Each package gets a new GUID file name, so one test can build several.
        /// </summary>
        private string CreatePackage(string signatureContent)
        {
            var path = Path.Combine(_folder, Guid.NewGuid().ToString("N") + ".nupkg");
            // The archive is disposed before the path is returned because the zip's central
            // directory is written on dispose; reading the file earlier would find an incomplete
            // zip.
            using (var archive = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                using (var writer = new StreamWriter(archive.CreateEntry("Sample.Provider.nuspec").Open(), Encoding.UTF8))
                {
                    writer.Write("<?xml version=\"1.0\"?><package><metadata><id>Sample.Provider</id><version>1.0.0</version><authors>a</authors><description>d</description></metadata></package>");
                }
                using (var writer = new StreamWriter(archive.CreateEntry("lib/net10.0/.orin3providerconfig").Open(), Encoding.UTF8))
                {
                    writer.Write("{}");
                }
                if (signatureContent != null)
                {
                    using var writer = new StreamWriter(archive.CreateEntry(".signature.p7s").Open(), Encoding.UTF8);
                    writer.Write(signatureContent);
                }
            }
            return path;
        }

        /// <summary>
        /// A new validator and a real file system are created on each call, and the 30 second token
        /// bounds the validation.
        /// </summary>
        private static Task<ValidationResult> ValidateAsync(string path)
        {
            var validator = new PackageValidatorFactory().Create(PackageType.NuGet);
            var fileSystem = new FileSystem();
            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(30));
            return validator.ValidateAsync(fileSystem.FileInfo.New(path), cts.Token);
        }

        [Fact]
        public async Task UnsignedProviderPackageIsReportedAsUnsigned()
        {
            var result = await ValidateAsync(CreatePackage(null));

            Assert.Equal(ValidationResult.UnsignedPackage, result);
            Assert.NotEqual(ValidationResult.Trusted, result);
        }

        [Fact]
        public async Task PackageWhoseSignatureIsNotCmsIsRefused()
        {
            var result = await ValidateAsync(CreatePackage("not a signature"));

            Assert.Equal(ValidationResult.CmsDecodeFailed, result);
        }

        [Fact]
        public async Task FileThatIsNotAZipIsReportedAsUnsigned()
        {
            var path = Path.Combine(_folder, "text.nupkg");
            File.WriteAllText(path, "not a package");

            // Content that cannot be opened as a zip is reported as UnsignedPackage, not as an
            // exception or as CmsDecodeFailed.
            Assert.Equal(ValidationResult.UnsignedPackage, await ValidateAsync(path));
        }

        [Fact]
        public async Task MissingPackageFileThrows()
        {
            // A path with no file behind it surfaces as FileNotFoundException instead of a
            // ValidationResult.
            await Assert.ThrowsAsync<FileNotFoundException>(() => ValidateAsync(Path.Combine(_folder, "none.nupkg")));
        }

        [Theory]
        [InlineData("net8.0-windows")]
        public void OtherTargetFrameworksAreNotParsed(string targetFramework)
        {
            // A moniker with a platform suffix is rejected: the parse returns false and leaves
            // version null.
            Assert.False(new FrameworkVersionParser().TryParseDotNetVersion(targetFramework, out var version));
            Assert.Null(version);
        }

        [Fact]
        public void ParsedFrameworkMatchesInstalledRuntimeOfTheSameMajorMinor()
        {
            var parser = new FrameworkVersionParser();
            var checker = new FrameworkVersionCompatibilityChecker();
            Assert.True(parser.TryParseDotNetVersion("net8.0", out var providerFramework));

            // The net8.0 provider matches because 8.0.11 shares major 8 and minor 0. Majors 9 and
            // 10 do not match, and an empty runtime list gives false.
            Assert.True(checker.HasCompatibleVersions(new[] { providerFramework! }, new[] { new Version(6, 0, 36), new Version(8, 0, 11) }));
            Assert.False(checker.HasCompatibleVersions(new[] { providerFramework! }, new[] { new Version(9, 0, 0), new Version(10, 0, 1) }));
            Assert.False(checker.HasCompatibleVersions(new[] { providerFramework! }, Array.Empty<Version>()));
        }
    }
}
