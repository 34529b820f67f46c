/*
 * Tests the package configuration model against a folder feed built on disk. Each test gets its
 * own temporary folder holding a feed directory and a JSON settings file. WriteSettings fills the
 * settings file and Pack writes .nupkg files into the feed. CreateServices then reads the settings
 * file through the package-feed configuration source and binds it to options, alongside the nested
 * replacement crypto, settings and remote-engine services. The settings file has to be written
 * before CreateServices runs, because the configuration is built from the file at that point.
 * Dispose removes the whole folder again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Abstractions;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.Model.Packages;
using Design.ORiN3.Configurator.Model.Packages.Messages;
using Design.ORiN3.Configurator.Model.Persistence;
using Design.ORiN3.RemoteEngine.Internal.V1;
using Galvolix.CommonUtilities.Crypto;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using NuGet.Frameworks;
using NuGet.Packaging;
using NuGet.Packaging.Core;
using NuGet.Versioning;
using ORiN3.Configurator.Model.Packages;
using Xunit;

namespace ORiN3.Suite.Tests.ConfiguratorModelServices
{
    /// <summary>
    /// 007, the provider configuration dialog's model: the package feeds of the settings file and the provider
    /// packages on a feed, here a local folder feed holding packages made by the test. The remote engine is not
    /// running, so nothing counts as installed.
    /// </summary>
    public sealed class PackageFeedTests : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance keeps the folders of separate tests and runs apart. xUnit
        /// creates one instance per test, so each test starts with an empty folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "orin3-packages-" + Guid.NewGuid().ToString("N"));
        private readonly string _feed;
        private readonly string _settingsFile;

        /// <summary>
        /// Only the feed folder is created here. The settings file is not written until
        /// WriteSettings runs, and both tests call it before building services.
        /// </summary>
        public PackageFeedTests()
        {
            _feed = Path.Combine(_folder, "feed");
            Directory.CreateDirectory(_feed);
            _settingsFile = Path.Combine(_folder, "packagefeeds.json");
        }

        public void Dispose()
        {
            // Any exception from the recursive delete is swallowed, so cleanup never turns a
            // finished test into a failure.
            try { Directory.Delete(_folder, true); } catch { }
        }

        /// <summary>
        /// Writes one regular source named Local, pointing at the feed folder and carrying the
        /// given search queries, plus one additional source named Extra. The saving test reads
        /// these names back.
        /// </summary>
        private void WriteSettings(string searchQueries)
        {
            var settings = new
            {
                PackageFeed = new
                {
                    Sources = new[] { new { Name = "Local", Source = _feed, AccessToken = string.Empty, SearchQueries = searchQueries, SearchFilters = string.Empty } },
                    AdditionalSources = new[] { new { Name = "Extra", Source = "http://127.0.0.1:9/v3/index.json", AccessToken = string.Empty } },
                },
            };
            // The file is overwritten on each call. Anonymous types serialize with their property
            // names as written, so the JSON keys are PackageFeed, Sources, Name and so on.
            File.WriteAllText(_settingsFile, JsonSerializer.Serialize(settings));
        }

        /// <summary>
        /// A provider package as providers are packed: the provider's files and its .orin3providerconfig.
        /// </summary>
        private void Pack(string id, string version, string description, string tags, string targetFramework = null)
        {
            // The title is derived from the id, so Pack("StandIn.Provider", ...) gives the title
            // "StandIn.Provider title".
            var builder = new PackageBuilder
            {
                Id = id,
                Version = NuGetVersion.Parse(version),
                Description = description,
                Title = id + " title",
            };
            // Two authors are added so the listing test can check that authors come back in order.
            builder.Authors.Add("Author A");
            builder.Authors.Add("Author B");
            // Tags are split on spaces, so "ORiN3 standin" becomes the two tags ORiN3 and standin.
            builder.Tags.AddRange(tags.Split(' '));
            // The config file name joins id and version, so each version gets its own source file
            // in the test folder, outside the feed.
            var config = Path.Combine(_folder, id + version + ".orin3providerconfig");
            // The config uses the id as unique id and provider name and lists no classes. The
            // braces are doubled because this is an interpolated string.
            File.WriteAllText(config, $"{{\"uniqueId\":\"{id}\",\"version\":\"{version}\",\"providerPath\":\"{id}.dll\",\"actualProviderName\":\"{id}\",\"classInfos\":[]}}");
            builder.Files.Add(new PhysicalPackageFile { SourcePath = config, TargetPath = "content/.orin3providerconfig" });
            // Without a target framework the package has no dependency group. With one, an empty
            // group for that framework is added, which the listing later reports as the package's
            // target framework.
            if (targetFramework is not null)
            {
                builder.DependencyGroups.Add(new PackageDependencyGroup(NuGetFramework.Parse(targetFramework), Array.Empty<PackageDependency>()));
            }
            // The file is named id.version.nupkg inside the feed, for example
            // StandIn.Provider.1.0.0.nupkg. Disposing the stream closes the file before the feed
            // is read.
            using var stream = File.Create(Path.Combine(_feed, $"{id}.{version}.nupkg"));
            builder.Save(stream);
        }

        /// <summary>
        /// The configuration is built from the settings file first and the same instance is
        /// registered as IConfiguration, so BindPackageFeed binds the file as it stood at this
        /// moment. UnreachableRemoteEngine is registered for two interfaces, and each registration
        /// makes its own singleton.
        /// </summary>
        private ServiceProvider CreateServices(IMessenger messenger)
        {
            var fileSystem = new FileSystem();
            var configuration = new ConfigurationBuilder().AddPackageFeed(fileSystem.FileInfo.New(_settingsFile)).Build();
            return new ServiceCollection()
                .AddLogging()
                .AddSingleton<IConfiguration>(configuration)
                .AddSingleton<IFileSystem>(fileSystem)
                .AddSingleton(messenger)
                .AddSingleton<ICryptoService>(new CryptoService())
                .AddSingleton<IApplicationSetting>(new ApplicationSetting(fileSystem.FileInfo.New(_settingsFile)))
                .AddSingleton<IRemoteEngineGetter, UnreachableRemoteEngine>()
                .AddSingleton<IAvailableProvidersStore, UnreachableRemoteEngine>()
                .AddPackageConfigurationServices()
                .BindPackageFeed(configuration)
                .BuildServiceProvider();
        }

        /// <summary>
        /// Reads the sources from the settings file and checks that an access token round-trips
        /// through encryption. It then saves an edited list and reads the written file back with a
        /// plain JSON configuration.
        /// </summary>
        [Fact]
        public async Task PackageSourcesComeFromTheSettingsFileAndAreSavedBack()
        {
            WriteSettings("StandIn");
            using var services = CreateServices(new StrongReferenceMessenger());
            var handler = services.GetRequiredService<IPackageSourceHandler>();

            // GetSources(false) gives only the regular sources. GetSources(true) adds the
            // additional ones after them. With a single regular source, that source is also the
            // current one.
            var source = Assert.Single(handler.GetSources(false));
            Assert.Equal("Local", source.Name);
            Assert.Equal(_feed, source.Source);
            Assert.Equal("StandIn", source.SearchQueries);
            Assert.Equal(new[] { "Local", "Extra" }, handler.GetSources(true).Select(x => x.Name));
            Assert.Same(source, handler.CurrentSource);

            // An access token is stored encrypted; an empty one stays empty.
            var encrypted = handler.Encrypt("token-1");
            Assert.NotEqual("token-1", encrypted);
            Assert.Equal("token-1", handler.Decrypt(encrypted));
            Assert.Equal(string.Empty, handler.Encrypt(string.Empty));

            // The edited source carries a token that is already encrypted, so the save is expected
            // to write it unchanged.
            var edited = new PackageSource { Name = "Edited", Source = _feed, AccessToken = encrypted, SearchQueries = "A;B", SearchFilters = "ORiN3" };
            // Both sources are saved in the order given and are expected at indexes 0 and 1 of the
            // file.
            await handler.SaveSourcesAsync(new IPackageSource[] { source, edited }, CancellationToken.None);

            // The file holds the regular sources only, under the section the options bind.
            var saved = new ConfigurationBuilder().AddJsonFile(_settingsFile).Build().GetSection("PackageFeed");
            Assert.Equal("Local", saved["Sources:0:Name"]);
            Assert.Equal("Edited", saved["Sources:1:Name"]);
            Assert.Equal(encrypted, saved["Sources:1:AccessToken"]);
            Assert.Equal("ORiN3", saved["Sources:1:SearchFilters"]);
            // The Extra source that WriteSettings put in the file is gone after the save.
            Assert.Null(saved["AdditionalSources:0:Name"]);
        }

        /// <summary>
        /// Packs three versions of one package plus a package with a target framework. It then
        /// lists the feed three ways: stable and compatible only, everything, and installed only.
        /// </summary>
        [Fact]
        public async Task ProviderPackagesAreReadFromALocalFolderFeed()
        {
            Pack("StandIn.Provider", "1.0.0", "Stand-in provider", "ORiN3 standin");
            Pack("StandIn.Provider", "1.1.0", "Stand-in provider, newer", "ORiN3 standin");
            Pack("StandIn.Provider", "1.2.0-beta", "Stand-in provider, preview", "ORiN3 standin");
            Pack("StandIn.Runtime", "2.0.0", "Stand-in provider for a runtime", "ORiN3 runtime", "net10.0");
            WriteSettings("StandIn");

            var messenger = new StrongReferenceMessenger();
            var messages = new List<object>();
            // Every message type is recorded into one list in arrival order, with the list itself
            // as the recipient.
            messenger.Register<PackageCollectionUpdatingMessage>(messages, (r, m) => messages.Add(m));
            messenger.Register<PackageCollectionUpdatedMessage>(messages, (r, m) => messages.Add(m));
            messenger.Register<InstalledPackageCollectionFailedMessage>(messages, (r, m) => messages.Add(m));
            messenger.Register<PublishedPackageCollectionFailedMessage>(messages, (r, m) => messages.Add(m));
            using var services = CreateServices(messenger);
            var handler = services.GetRequiredService<IPackageConfigurationHandler>();

            await handler.UpdatePackageListAsync(includePrerelease: false, includeIncompatible: false, showInstalledOnly: false);

            // The update is expected to start with an updating message and end with an updated
            // message. Reading the installed list fails because the engine cannot be reached,
            // while reading the feed succeeds.
            Assert.IsType<PackageCollectionUpdatingMessage>(messages.First());
            Assert.IsType<PackageCollectionUpdatedMessage>(messages.Last());
            Assert.Contains(messages, x => x is InstalledPackageCollectionFailedMessage);
            Assert.DoesNotContain(messages, x => x is PublishedPackageCollectionFailedMessage);

            // The runtime package needs a .NET that the (unreachable) engine does not report, so it is left out.
            var package = Assert.Single(handler.GetPackages());
            Assert.Equal("StandIn.Provider", package.Id);
            // Nothing is reported as installed or updatable while the installed list cannot be
            // read.
            Assert.False(package.Installed);
            Assert.False(package.Updatable);
            Assert.Equal(new[] { "Author A", "Author B" }, package.Authors);
            // Each tag entry is split on spaces before the search, so the check holds whether tags
            // come back one by one or joined.
            Assert.Contains("standin", package.Tags.SelectMany(x => x.Split(' ')));
            // Versions newest first; the preview is left out.
            var details = handler.GetPackageDetails("StandIn.Provider").ToArray();
            // Only 1.1.0 and 1.0.0 remain, and the first entry carries the newest version's
            // description.
            Assert.Equal(new[] { "1.1.0", "1.0.0" }, details.Select(x => x.Version));
            Assert.Equal("Stand-in provider, newer", details[0].Description);
            Assert.All(details, x => Assert.False(x.Installed));
            // ProviderUniqueId is empty for every version here, although each packed config has a
            // uniqueId.
            Assert.All(details, x => Assert.Equal(string.Empty, x.ProviderUniqueId));

            // With prerelease and incompatible packages included, both the preview version and the
            // runtime package appear.
            await handler.UpdatePackageListAsync(includePrerelease: true, includeIncompatible: true, showInstalledOnly: false);

            Assert.Equal(new[] { "StandIn.Provider", "StandIn.Runtime" }, handler.GetPackages().Select(x => x.Id));
            Assert.Equal(new[] { "1.2.0-beta", "1.1.0", "1.0.0" }, handler.GetPackageDetails("StandIn.Provider").Select(x => x.Version));
            // The target framework comes from the dependency group that Pack added for
            // StandIn.Runtime.
            Assert.Equal(new[] { "net10.0" }, handler.GetPackageDetails("StandIn.Runtime").Single().TargetFrameworks);

            // Installed only: nothing is read from the feed.
            await handler.UpdatePackageListAsync(includePrerelease: true, includeIncompatible: true, showInstalledOnly: true);
            Assert.Empty(handler.GetPackages());
        }

        /// <summary>
        /// As the application's CryptoService (012).
        /// </summary>
        private sealed class CryptoService : ICryptoService
        {
            /// <summary>
            /// Every member forwards to one DataCrypter built with fixed arguments. Text encrypted
            /// through this instance therefore decrypts through it again.
            /// </summary>
            private readonly DataCrypter _crypter = new("ORiN3.Configurator", 1000);
            public byte[] Decrypt(byte[] encryptedData) => _crypter.Decrypt(encryptedData);
            public byte[] Decrypt(string encryptedText) => _crypter.Decrypt(encryptedText);
            public string DecryptString(byte[] encryptedData) => _crypter.DecryptString(encryptedData);
            public string DecryptString(string encryptedText) => _crypter.DecryptString(encryptedText);
            public byte[] Encrypt(byte[] plainData) => _crypter.Encrypt(plainData);
            public byte[] Encrypt(string plainText) => _crypter.Encrypt(plainText);
            public string EncryptString(byte[] plainData) => _crypter.EncryptString(plainData);
            public string EncryptString(string plainText) => _crypter.EncryptString(plainText);
        }

        /// <summary>
        /// The settings files of the application; only the package feed file is used here.
        /// </summary>
        private sealed class ApplicationSetting(IFileInfo packageFeedFile) : IApplicationSetting
        {
            /// <summary>
            /// Only the package feed members are used here. The rest throw NotSupportedException.
            /// </summary>
            public string AppConfigFileName => throw new NotSupportedException();
            public string AppStateFileName => throw new NotSupportedException();
            public string AppOptionFileName => throw new NotSupportedException();
            /// <summary>
            /// Name gives only the file name, packagefeeds.json, not the full path.
            /// </summary>
            public string AppPackageFeedsFileName => packageFeedFile.Name;
            public IFileInfo GetConfigFileInfo() => throw new NotSupportedException();
            public IFileInfo GetStateFileInfo() => throw new NotSupportedException();
            public IFileInfo GetOptionFileInfo() => throw new NotSupportedException();
            public IFileInfo GetPackageFeedFileInfo() => packageFeedFile;
            public IFileInfo GetPackageFeedFileInfo(string env) => throw new NotSupportedException();
        }

        /// <summary>
        /// A remote engine that is not running: every call fails as a refused connection does.
        /// </summary>
        private sealed class UnreachableRemoteEngine : IRemoteEngineGetter, IAvailableProvidersStore
        {
            public string Host => "127.0.0.1";
            public int Port => 9;
            public System.Security.Cryptography.X509Certificates.X509Certificate2 Certificate => null;
            /// <summary>
            /// Every async member returns an already faulted task holding an HttpRequestException,
            /// so awaiting it throws at once.
            /// </summary>
            public Task<IRemoteEngineInternal> GetAsync(CancellationToken cancellationToken = default) => Task.FromException<IRemoteEngineInternal>(new System.Net.Http.HttpRequestException("Connection refused (127.0.0.1:9)"));
            /// <summary>
            /// The explicit implementation lets this GetAsync share the class with the one above,
            /// which has the same parameters but a different return type.
            /// </summary>
            Task<IAvailableProviderData[]> IAvailableProvidersStore.GetAsync(CancellationToken cancellationToken) => Task.FromException<IAvailableProviderData[]>(new System.Net.Http.HttpRequestException("Connection refused (127.0.0.1:9)"));
            public Task<IAvailableProviderData[]> GetCacheAsync(CancellationToken cancellationToken) => Task.FromException<IAvailableProviderData[]>(new System.Net.Http.HttpRequestException("Connection refused (127.0.0.1:9)"));
        }
    }
}
