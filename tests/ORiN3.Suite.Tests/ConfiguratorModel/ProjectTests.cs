/*
 * Exercises the configurator's project model end to end through a service container built by
 * ConfiguratorServices over a temporary root. CreateAndSaveAsync fills the projects vault with a
 * four-level object tree and a monitoring group, then saves in two steps, each returning a result
 * that must be applied. AssertSameTree checks a loaded container against that same tree. The tests
 * reopen a saved project, save it under another name and folder, load a file whose text was
 * changed or whose data file was replaced, load while another handle holds the file open, and
 * check that a failed write leaves the old file intact.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Project;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace ORiN3.Suite.Tests.ConfiguratorModel
{
    /// <summary>
    /// Each test builds and disposes its own TestRootDirectoryLocationProvider, so projects and app
    /// state never carry over between tests.
    /// </summary>
    public class ProjectTests
    {
        private static readonly Version AppVersion = new(1, 2);

        /// <summary>
        /// Builds engine / root / controller / variable and a monitoring group watching the variable, then saves the project.
        /// </summary>
        private static async Task<string> CreateAndSaveAsync(ServiceProvider services, string location, CancellationToken token)
        {
            // Objects are created through the vault and then attached to their parent one level at
            // a time. The monitoring target below is given the dotted form of these four names.
            var vault = services.GetRequiredService<IProjectsVault>();
            var objects = vault.GetORiN3Objects();
            var engine = objects.CreateORiN3("Engine1");
            objects.AddORiN3Data(engine);
            var root = objects.CreateRootObject("Root1");
            engine.AddORiN3RootObjectData(root);
            var controller = objects.CreateController("Controller1");
            root.AddORiN3ControllerData(controller);
            var variable = objects.CreateVariable("Variable1");
            variable.ValueType = ORiN3VariableValueType.Int32;
            controller.AddORiN3VariableData(variable);
            engine.Comment = "first engine";

            var group = vault.GetMonitoringDataVault().CreateMonitoringGroup(0);
            group.AddMonitoringTarget(group.CreateMonitoringTarget("Engine1.Root1.Controller1.Variable1"));
            vault.GetMonitoringDataVault().AddMonitoringGroup(group);

            var handler = services.GetRequiredService<IProjectDataHandler>();
            // SaveProjectAsync returns a result whose notifications explain any error, and Apply
            // commits it. SaveProjectAdditionalAsync is a second step with its own result that is
            // checked and applied the same way.
            var result = await handler.SaveProjectAsync("Project1", location, token);
            Assert.False(result.HasError, string.Join(Environment.NewLine, result.Notifications.Select(x => x.Message)));
            result.Apply();
            var additional = await handler.SaveProjectAdditionalAsync(token);
            Assert.False(additional.HasError, string.Join(Environment.NewLine, additional.Notifications.Select(x => x.Message)));
            additional.Apply();
            // The project file lands in a folder named after the project under location, named
            // after the project with .proj added. The load tests open the path built here.
            return Path.Combine(location, "Project1", "Project1.proj");
        }

        private static void AssertSameTree(ServiceProvider services)
        {
            var vault = services.GetRequiredService<IProjectsVault>();
            // Assert.Single checks there is exactly one element and returns it, so a duplicate or
            // a missing object at any level fails here.
            var engine = Assert.Single(vault.GetORiN3Objects().GetORiN3s());
            Assert.Equal("Engine1", engine.Name);
            Assert.Equal("first engine", engine.Comment);
            var root = Assert.Single(engine.GetORiN3RootObjects());
            Assert.Equal("Root1", root.Name);
            var controller = Assert.Single(root.GetORiN3Controllers());
            Assert.Equal("Controller1", controller.Name);
            var variable = Assert.Single(controller.GetORiN3Variables());
            Assert.Equal("Variable1", variable.Name);
            Assert.Equal(ORiN3VariableValueType.Int32, variable.ValueType);

            var group = Assert.Single(vault.GetMonitoringDataVault().MonitoringGroups);
            Assert.Equal("Engine1.Root1.Controller1.Variable1", Assert.Single(group.MonitoringTargets).Name);
            Assert.NotNull(vault.GetProjectDisplayStateVault());
        }

        [Fact]
        public async Task ASavedProjectOpensWithTheSameTree()
        {
            using var location = new TestRootDirectoryLocationProvider(AppVersion);
            using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(60));
            var projects = Path.Combine(location.Root, "projects");

            string projectFile;
            using (var services = ConfiguratorServices.Create(location))
            {
                projectFile = await CreateAndSaveAsync(services, projects, timeout.Token);
                // IsSaved must be true right after the two-step save, and Close releases the
                // project before the container is disposed.
                Assert.True(services.GetRequiredService<IProjectDataHandler>().IsSaved);
                services.GetRequiredService<IProjectDataHandler>().Close();
            }

            using (var services = ConfiguratorServices.Create(location))
            {
                var handler = services.GetRequiredService<IProjectDataHandler>();
                var result = await handler.LoadProjectAsync(projectFile, timeout.Token);
                Assert.False(result.HasError, string.Join(Environment.NewLine, result.Notifications.Select(x => x.Message)));
                // A file written by the configurator itself must match its stored hash.
                Assert.False(result.HasHashDifference);
                result.Apply();

                AssertSameTree(services);
                Assert.False(handler.IsNew);
                // Opening the project puts it at the head of the recently used list.
                Assert.Equal(projectFile, services.GetRequiredService<IAppStateVault>().RecentlyUsedProjects.First().ProjectFilePath);
                handler.Close();
            }
        }

        [Fact]
        public async Task SaveAsWritesTheProjectToAnotherFolder()
        {
            using var location = new TestRootDirectoryLocationProvider(AppVersion);
            using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(60));
            using var services = ConfiguratorServices.Create(location);
            await CreateAndSaveAsync(services, Path.Combine(location.Root, "first"), timeout.Token);

            var handler = services.GetRequiredService<IProjectDataHandler>();
            // A second SaveProjectAsync with a new name and folder works as save-as: ProjectRoot
            // moves to second/Project2, and both the .proj file and ws/o3.json are written there.
            var result = await handler.SaveProjectAsync("Project2", Path.Combine(location.Root, "second"), timeout.Token);
            Assert.False(result.HasError);
            result.Apply();

            Assert.Equal(Path.Combine(location.Root, "second", "Project2"), handler.ProjectRoot);
            Assert.True(File.Exists(Path.Combine(location.Root, "second", "Project2", "Project2.proj")));
            Assert.True(File.Exists(Path.Combine(location.Root, "second", "Project2", "ws", "o3.json")));
            handler.Close();
        }

        [Fact]
        public async Task AChangedOrUnreadableFileIsReported()
        {
            using var location = new TestRootDirectoryLocationProvider(AppVersion);
            using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(60));
            string projectFile;
            using (var services = ConfiguratorServices.Create(location))
            {
                projectFile = await CreateAndSaveAsync(services, Path.Combine(location.Root, "projects"), timeout.Token);
                services.GetRequiredService<IProjectDataHandler>().Close();
            }

            // A project file edited outside the configurator no longer matches its hash.
            File.WriteAllText(projectFile, File.ReadAllText(projectFile).Replace("Project1", "Project9"));
            using (var services = ConfiguratorServices.Create(location))
            {
                var result = await services.GetRequiredService<IProjectDataHandler>().LoadProjectAsync(projectFile, timeout.Token);
                // Cancel discards the load whose file no longer matched its hash.
                Assert.True(result.HasHashDifference);
                result.Cancel();
            }

            // A file that is not a project data file cannot be read.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(projectFile), "ws", "o3.json"), "this is not a configurator file");
            using (var services = ConfiguratorServices.Create(location))
            {
                var result = await services.GetRequiredService<IProjectDataHandler>().LoadProjectAsync(projectFile, timeout.Token);
                // Fail ends the load as failed, and a project that failed to load must not be
                // listed as recently used.
                Assert.True(result.HasError);
                result.Fail();
                Assert.DoesNotContain(services.GetRequiredService<IAppStateVault>().RecentlyUsedProjects, x => x.ProjectFilePath == projectFile);
            }
        }

        [Fact]
        public async Task AProjectFileOpenElsewhereForReadingStillLoads()
        {
            using var location = new TestRootDirectoryLocationProvider(AppVersion);
            using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(60));
            string projectFile;
            using (var services = ConfiguratorServices.Create(location))
            {
                projectFile = await CreateAndSaveAsync(services, Path.Combine(location.Root, "projects"), timeout.Token);
                services.GetRequiredService<IProjectDataHandler>().Close();
            }

            // Another program (a viewer, a backup tool) has the project file open for reading.
            using var reader = File.Open(projectFile, FileMode.Open, FileAccess.Read, FileShare.Read);
            // reader was opened with FileShare.Read, so this load succeeds only if it asks for
            // read access alone; a request for write access would fail while reader is open.
            using (var services = ConfiguratorServices.Create(location))
            {
                var handler = services.GetRequiredService<IProjectDataHandler>();
                var result = await handler.LoadProjectAsync(projectFile, timeout.Token);
                Assert.False(result.HasError, string.Join(Environment.NewLine, result.Notifications.Select(x => x.Message)));
                result.Apply();
                AssertSameTree(services);
                handler.Close();
            }
        }

        [Fact]
        public async Task AFailedSaveKeepsTheFileItWasToReplace()
        {
            using var location = new TestRootDirectoryLocationProvider(AppVersion);
            using var services = ConfiguratorServices.Create(location);
            // The file lies directly under the temporary root, and its text is compared after the
            // failed write.
            var file = Path.Combine(location.Root, "saved.json");
            File.WriteAllText(file, "saved before");

            // Tool information carries no Hash field, so the hash cannot be put in and the save fails.
            await Assert.ThrowsAnyAsync<Exception>(() => services.GetRequiredService<Design.ORiN3.Configurator.Model.Persistence.IFileWriter>()
                .WriteAsync(file, new ORiN3.Configurator.Model.Persistence.ToolInformationElemGetter(), CancellationToken.None));

            // The earlier content must survive, so the writer must not truncate or replace the
            // target before the write has succeeded.
            Assert.Equal("saved before", File.ReadAllText(file));
        }
    }
}
