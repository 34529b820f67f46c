/*
 * Tests the word database the configurator keeps over the project's objects, together with the
 * monitoring vault that looks names up in it. The constructor empties the default messenger,
 * builds a container over it and creates the one-branch tree Engine1.Root1.Controller1.Variable1.
 * The tests show renames and removals reaching searches with no further refresh call. Searches by
 * full name, by wildcard pattern and by child id return ids as strings with their attribute.
 * Dispose tears down the container, the timeout and the temporary root in that order.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.WordDB;
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Xunit;

namespace ORiN3.Suite.Tests.ConfiguratorModel
{
    /// <summary>
    /// DisableParallelization keeps this collection from running alongside any other collection,
    /// which the shared default messenger requires.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class WordDBCollection
    {
        public const string Name = "WordDB";
    }

    /// <summary>
    /// As in App, the project's objects and the word database meet on WeakReferenceMessenger.Default. The
    /// collection runs alone and empties Default first, so no other test's (disposed) word database hears it.
    /// </summary>
    [Collection(WordDBCollection.Name)]
    public class WordDBTests : IDisposable
    {
        private const string VariableFullName = "Engine1.Root1.Controller1.Variable1";

        private readonly TestRootDirectoryLocationProvider _location = new(new Version(1, 2));
        private readonly CancellationTokenSource _timeout = new(TimeSpan.FromSeconds(30));
        private readonly ServiceProvider _services;
        private readonly IProjectsVault _vault;
        private readonly IWordDBService _wordDB;
        private readonly IORiN3RootObjectData _root;
        private readonly IORiN3ControllerData _controller;
        private readonly IORiN3VariableData _variable;

        public WordDBTests()
        {
            // Reset runs before Create because resetting afterwards would also drop the
            // registrations this container makes on Default.
            WeakReferenceMessenger.Default.Reset();
            _services = ConfiguratorServices.Create(_location, WeakReferenceMessenger.Default);
            _vault = _services.GetRequiredService<IProjectsVault>();
            _wordDB = _services.GetRequiredService<IWordDBService>();
            var objects = _vault.GetORiN3Objects();
            var engine = objects.CreateORiN3("Engine1");
            objects.AddORiN3Data(engine);
            _root = objects.CreateRootObject("Root1");
            engine.AddORiN3RootObjectData(_root);
            _controller = objects.CreateController("Controller1");
            _root.AddORiN3ControllerData(_controller);
            _variable = objects.CreateVariable("Variable1");
            _controller.AddORiN3VariableData(_variable);
        }

        public void Dispose()
        {
            _services.Dispose();
            _timeout.Dispose();
            _location.Dispose();
        }

        [Fact]
        public async Task SearchesFindTheObjectsOfTheProject()
        {
            // As the main window does at start and the project reader on opening.
            await _vault.RefreshWordDBAsync(_timeout.Token);

            // The pattern Var* with a Variable filter finds only the variable and returns its full
            // dotted name.
            Assert.Equal(new[] { VariableFullName }, await _wordDB.FindFullNameAsync("Var*", new[] { NodeAttributeType.Variable }, _timeout.Token));
            var controller = Assert.Single(await _wordDB.FindIdAndAttributeByNameAsync("Engine1.Root1.Controller1", _timeout.Token));
            // Ids come back as strings, so they are compared with the object's Id converted by
            // ToString.
            Assert.Equal((_controller.Id.ToString(), NodeAttributeType.Controller), (controller.Id, controller.Attribute));

            // The monitor item's look-up (052 MonitoringItemViewModel): the variable by its full name, then its root object.
            var variable = Assert.Single(await _wordDB.FindIdAndAttributeByNameAsync(VariableFullName, _timeout.Token));
            Assert.Equal((_variable.Id.ToString(), NodeAttributeType.Variable), (variable.Id, variable.Attribute));
            var parents = await _wordDB.FindParentIdAndAttributesByChildIdAndAttribute(variable.Id, NodeAttributeType.Variable, _timeout.Token);
            // Parent attributes are compared with the enum member's name, and Single requires
            // exactly one RootObject among the parents.
            Assert.Equal(_root.Id.ToString(), parents.Single(x => x.Attribute == nameof(NodeAttributeType.RootObject)).Id);
        }

        [Fact]
        public async Task RenamedAndDeletedObjectsAreFollowed()
        {
            // The monitor target looks each part of its name up and follows renames of the ids it found.
            var target = _vault.GetMonitoringDataVault().CreateMonitoringGroup(0).CreateMonitoringTarget(VariableFullName);
            target.SetName(VariableFullName);

            _variable.Name = "Speed";
            // The rename reaches the target with no further call, and afterwards the old full name
            // finds nothing.
            Assert.Equal("Engine1.Root1.Controller1.Speed", target.Name);
            Assert.Equal(_variable.Id.ToString(), Assert.Single(await _wordDB.FindIdAndAttributeByNameAsync("Engine1.Root1.Controller1.Speed", _timeout.Token)).Id);
            Assert.Empty(await _wordDB.FindIdAndAttributeByNameAsync(VariableFullName, _timeout.Token));

            // Removing the variable from its controller drops it from both kinds of search.
            _controller.RemoveORiN3VariableData(_variable.Id);
            Assert.Empty(await _wordDB.FindIdAndAttributeByNameAsync("Engine1.Root1.Controller1.Speed", _timeout.Token));
            Assert.Empty(await _wordDB.FindFullNameAsync("Speed", new[] { NodeAttributeType.Variable }, _timeout.Token));
        }

        [Fact]
        public void SettingTheGroupsAlreadyHeldKeepsThemAndTheirTargets()
        {
            var monitoring = _vault.GetMonitoringDataVault();
            var group = monitoring.CreateMonitoringGroup(1);
            group.AddMonitoringTarget(group.CreateMonitoringTarget(VariableFullName));
            monitoring.AddMonitoringGroup(group);

            // Setting a copied array of the held groups must leave the same group instance in
            // place, with its target.
            monitoring.SetMonitoringGroups(monitoring.MonitoringGroups.ToArray());
            Assert.Same(group, Assert.Single(monitoring.MonitoringGroups));
            Assert.Equal(VariableFullName, Assert.Single(group.MonitoringTargets).Name);

            // Passing the held collection itself must also keep the group; a setter that cleared
            // before adding would empty its own source here.
            monitoring.SetMonitoringGroups(monitoring.MonitoringGroups);
            Assert.Same(group, Assert.Single(monitoring.MonitoringGroups));
        }

        [Fact]
        public void ControllerAndModuleIdsOfTheEmptyGuidAreTheirTypesEmptyId()
        {
            Assert.True(new ORiN3ControllerId(Guid.Empty).Equals(ORiN3ControllerId.Empty));
            Assert.True(new ORiN3ModuleId(Guid.Empty).Equals(ORiN3ModuleId.Empty));
        }
    }
}
