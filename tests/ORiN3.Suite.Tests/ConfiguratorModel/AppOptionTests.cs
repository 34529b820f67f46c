/*
 * Checks that the language, date-time kind and proxy settings written to the option vault survive
 * a save and a later load. One provider fills its IAppOptionVault and saves the option file, and
 * is then disposed. A second provider is built over the same temporary folder and loads that file
 * into a fresh vault. The two providers share only the folder, so the second half can pass only if
 * the values went through the file.
 */
using System;
using System.IO.Abstractions;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.App.AppOption;
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.Model.Data.App.AppOption;
using ORiN3.Configurator.Model.Data.App.AppState;
using ORiN3.Configurator.Model.Persistence;
using ORiN3.Configurator.Model.Persistence.App.AppOption;
using ORiN3.Configurator.Model.Persistence.App.AppState;
using Xunit;

namespace ORiN3.Suite.Tests.ConfiguratorModel
{
    public class AppOptionTests
    {
        /// <summary>
        /// The services App.LoadAppOption builds at start.
        /// </summary>
        private static ServiceProvider CreateStartupProvider(IRootDirectoryLocationProvider locationProvider)
            => new ServiceCollection()
                .AddSingleton<IFileSystem>(new FileSystem())
                .AddSingleton(locationProvider)
                .AddAppOptionService()
                .AddAppOptionPersistenceService()
                .AddAppPersistenceService()
                .AddAppStateService()
                .AddAppStatePersistenceService()
                .BuildServiceProvider(true);

        [Fact]
        public async Task LanguageTimeKindAndProxyAreSavedAndLoaded()
        {
            using var location = new TestRootDirectoryLocationProvider(new Version(1, 2));
            // The one token bounds both the save and the load, so a stuck write or read fails the
            // test after 30 seconds instead of hanging it.
            using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(30));

            using (var provider = CreateStartupProvider(location))
            {
                var vault = provider.GetRequiredService<IAppOptionVault>();
                vault.EnvironmentData.SetLanguage("ja-JP");
                vault.DateTimeKindData.SetDateTimeKind(AppDateTimeKind.Utc);
                vault.ProxyData.SetIsEnabled(true);
                vault.ProxyData.SetAddress("http://127.0.0.1:8080");
                vault.ProxyData.SetEnabledBypassOnLocal(true);
                vault.ProxyData.AddBypass("127.0.0.1");
                var file = provider.GetRequiredService<IApplicationSetting>().GetOptionFileInfo();
                await provider.GetRequiredService<IAppOptionDataHandler>().SaveAppOptionAsync(file, timeout.Token);
                // Either check is accepted because the file-info object may have recorded its
                // existence before the save wrote the file, while System.IO.File.Exists asks the
                // disk again.
                Assert.True(file.Exists || System.IO.File.Exists(file.FullName));
            }

            using (var provider = CreateStartupProvider(location))
            {
                var vault = provider.GetRequiredService<IAppOptionVault>();
                var file = provider.GetRequiredService<IApplicationSetting>().GetOptionFileInfo();
                // The assertions read the vault object this provider handed out before the load,
                // so the load must fill that same instance for them to pass.
                await provider.GetRequiredService<IAppOptionDataHandler>().LoadAppOptionAsync(file, timeout.Token);

                Assert.Equal("ja-JP", vault.EnvironmentData.Language);
                Assert.Equal(AppDateTimeKind.Utc, vault.DateTimeKindData.DateTimeKind);
                Assert.True(vault.ProxyData.IsEnabled);
                Assert.Equal("http://127.0.0.1:8080", vault.ProxyData.Address);
                Assert.True(vault.ProxyData.IsEnabledBypassOnLocal);
                // One bypass entry was added, so the list must hold exactly that one address.
                Assert.Equal(new[] { "127.0.0.1" }, vault.ProxyData.BypassList.Select(x => x.Address).ToArray());
            }
        }
    }
}
