/*
 * Covers two start-up paths of the configurator's settings. In the first, the window,
 * project-history, buffer-size and package-source state is written by one service provider and
 * read back by another. In the second, a settings folder from an older minor version is carried
 * into the current one. Each test works in its own temporary folder, so the only link between
 * providers is the files on disk. The migration test writes options under 1.2, renames that folder
 * to 1.1, runs the settings-directory resolver for version 1.2.3, and then loads the options from
 * the new 1.2 folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Design.ORiN3.Configurator.Model.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.App.AppOption;
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.Model.Persistence;
using Xunit;

namespace ORiN3.Suite.Tests.ConfiguratorModel
{
    public class AppStateAndMigrationTests
    {
        [Fact]
        public async Task AppStateIsSavedAndLoaded()
        {
            using var location = new TestRootDirectoryLocationProvider(new Version(1, 2));
            using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(30));

            // There is a separate provider per phase, and the first is disposed before the second
            // is built, so nothing held in memory can carry the values across.
            using (var services = ConfiguratorServices.Create(location))
            {
                var vault = services.GetRequiredService<IAppStateVault>();
                vault.MainWindowState.SetTop(10);
                vault.MainWindowState.SetLeft(20);
                vault.MainWindowState.SetWidth(800);
                vault.MainWindowState.SetHeight(600);
                vault.MainWindowState.SetMaximized(true);
                vault.MainWindowState.DockControlState.SetLeftSplitterDistance(250);
                vault.AddRecentlyUsedProject("/projects/a/a.proj");
                vault.AddRecentlyUsedProject("/projects/b/b.proj");
                vault.SetLastUsedProject("/projects/b/b.proj");
                vault.UndoBufferSizeState.SetGlobalMaximumUndoBufferSize(300);
                vault.UndoBufferSizeState.SetMaximumBufferSizePerKey(30);
                vault.TreeItemState.SetMaxCount(500);
                vault.LogPanelState.SetMaxCount(2000);
                vault.PackageSourceState.SetName("feed");
                vault.PackageSourceState.SetIncludePrerelease(true);
                vault.PackageSourceState.SetShowInstalledOnly(true);
                var file = services.GetRequiredService<IApplicationSetting>().GetStateFileInfo();
                await services.GetRequiredService<IAppStateDataHandler>().SaveAppStateAsync(file, timeout.Token);
            }

            using (var services = ConfiguratorServices.Create(location))
            {
                var file = services.GetRequiredService<IApplicationSetting>().GetStateFileInfo();
                await services.GetRequiredService<IAppStateDataHandler>().LoadAppStateAsync(file, timeout.Token);
                var vault = services.GetRequiredService<IAppStateVault>();
                // Top, left, width and height are compared as doubles, so the integers set above
                // come back as 10.0, 20.0, 800.0 and 600.0.
                Assert.Equal((10d, 20d, 800d, 600d, true), (vault.MainWindowState.Top, vault.MainWindowState.Left, vault.MainWindowState.Width, vault.MainWindowState.Height, vault.MainWindowState.Maximized));
                Assert.Equal(250d, vault.MainWindowState.DockControlState.LeftSplitterDistance);
                // The projects were added as a then b but are read back as b then a, because the
                // list returns the most recently added project first.
                Assert.Equal(new[] { "/projects/b/b.proj", "/projects/a/a.proj" }, vault.RecentlyUsedProjects.Select(x => x.ProjectFilePath).ToArray());
                Assert.Equal("/projects/b/b.proj", vault.LastUsedProject.ProjectFilePath);
                Assert.Equal((300, 30), (vault.UndoBufferSizeState.GlobalMaximumUndoBufferSize, vault.UndoBufferSizeState.MaximumBufferSizePerKey));
                Assert.Equal((500, 2000), (vault.TreeItemState.MaxCount, vault.LogPanelState.MaxCount));
                Assert.Equal(("feed", true, true), (vault.PackageSourceState.Name, vault.PackageSourceState.IncludePrerelease, vault.PackageSourceState.ShowInstalledOnly));
            }
        }

        [Fact]
        public async Task SettingsOfThePreviousMinorVersionAreMigratedAtStart()
        {
            using var location = new TestRootDirectoryLocationProvider(new Version(1, 2));
            using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(30));

            // The options as a 1.1 installation left them.
            using (var services = ConfiguratorServices.Create(location))
            {
                services.GetRequiredService<IAppOptionVault>().EnvironmentData.SetLanguage("ja-JP");
                var file = services.GetRequiredService<IApplicationSetting>().GetOptionFileInfo();
                await services.GetRequiredService<IAppOptionDataHandler>().SaveAppOptionAsync(file, timeout.Token);
            }
            // Renaming rather than copying leaves user/1.1 as the only version folder, with no
            // user/1.2 for the resolver to find.
            Directory.Move(location.GetSpecifiedVersionsUserDir(new Version(1, 2)).FullName, location.GetSpecifiedVersionsUserDir(new Version(1, 1)).FullName);

            // As App.ResolveSettingsDirectory at the start of version 1.2.3.
            using (var services = new ServiceCollection()
                .AddSingleton<System.IO.Abstractions.IFileSystem>(new System.IO.Abstractions.FileSystem())
                .AddSingleton<Design.ORiN3.Configurator.IRootDirectoryLocationProvider>(location)
                .AddAppPersistenceService()
                .BuildServiceProvider(true))
            {
                // The test location provider names folders by major and minor only, so 1.2.3
                // points at user/1.2, which the move left absent, and the resolver has to take the
                // files from 1.1.
                var result = services.GetRequiredService<ISettingsDirectoryResolver>().ResolveCurrentVersionDirectory(new Version(1, 2, 3));
                // The failure reason is passed as the assertion message, so a failed migration
                // reports why.
                Assert.True(result.SettingFilesUpdated, result.MigrationFailedReason);
                Assert.False(result.MigrationFailed);
                Assert.Equal("1.1", result.SourceMinor);
            }

            using (var services = ConfiguratorServices.Create(location))
            {
                var file = services.GetRequiredService<IApplicationSetting>().GetOptionFileInfo();
                // A new provider built after migration must find the option file already present
                // in the current-version folder.
                Assert.True(file.Exists);
                await services.GetRequiredService<IAppOptionDataHandler>().LoadAppOptionAsync(file, timeout.Token);
                Assert.Equal("ja-JP", services.GetRequiredService<IAppOptionVault>().EnvironmentData.Language);
            }
            // The 1.1 folder still exists afterwards, so the settings were copied into 1.2 rather
            // than moved.
            Assert.True(Directory.Exists(location.GetSpecifiedVersionsUserDir(new Version(1, 1)).FullName));
        }
    }
}
