/*
 * Builds a service provider with the configurator's option, state, project, data and monitoring
 * services over a caller's folder, plus small in-memory implementations of the docking interfaces.
 * Tests call Create once per phase and dispose each provider, passing the same location provider
 * every time so that their files meet on disk. The docking pieces yield an empty layout, the
 * crypto service forwards to a DataCrypter, and IDockingDataCreator is a proxy whose every call
 * throws.
 */
using System;
using System.Collections.Generic;
using System.IO.Abstractions;
using System.Linq;
using System.Reflection;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.ViewModel.Docking;
using Galvolix.CommonUtilities.Crypto;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.App;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Project;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.Model.Data;
using ORiN3.Configurator.Model.Data.App.AppOption;
using ORiN3.Configurator.Model.Data.App.AppState;
using ORiN3.Configurator.Model.Data.Project;
using ORiN3.Configurator.Model.Data.Project.Monitoring;
using ORiN3.Configurator.Model.Persistence;
using ORiN3.Configurator.Model.Persistence.App.AppOption;
using ORiN3.Configurator.Model.Persistence.App.AppState;
using ORiN3.Configurator.Model.Persistence.Project.Docking;
using ORiN3.Configurator.Model.Persistence.Project.Monitoring;
using ORiN3.Configurator.Model.Project;

namespace ORiN3.Suite.Tests.ConfiguratorModel
{
    /// <summary>
    /// The model services as App.CreateContainerExtension registers them. The docking services
    /// (AddDockingServices, 042/040) are WPF parts that a net10.0 test cannot load: small doubles
    /// stand in for them, holding an empty default layout.
    /// </summary>
    internal static class ConfiguratorServices
    {
        /// <param name="messenger">App's messenger is WeakReferenceMessenger.Default, the one WordDBService listens on; by default each provider gets its own.</param>
        public static ServiceProvider Create(IRootDirectoryLocationProvider locationProvider, IMessenger messenger = null)
            => new ServiceCollection()
                .AddLogging()
                // App.AddAppConfiguration reads appsettings.json (012); without it the writers take their default timeouts.
                .AddSingleton<IConfiguration>(new ConfigurationBuilder().Build())
                .AddSingleton<IFileSystem>(new FileSystem())
                .AddSingleton(locationProvider)
                .AddSingleton<IMessenger>(messenger ?? new WeakReferenceMessenger())
                .AddSingleton<ICryptoService, TestCryptoService>()
                .AddAppOptionService()
                .AddAppOptionPersistenceService()
                .AddAppPersistenceService()
                .AddAppStateService()
                .AddAppStatePersistenceService()
                .AddSingleton<IDockControlStateCreator, DockControlStateCreatorDouble>()
                .AddSingleton<IProjectDisplayStateCreator, ProjectDisplayStateCreatorDouble>()
                .AddSingleton<IProjectDisplayStateBuilder, ProjectDisplayStateBuilderDouble>()
                .AddSingleton(DispatchProxy.Create<IDockingDataCreator, UnusedServiceProxy>())
                .AddProjectDisplayStatePersistenceService()
                .AddProjectDataServices()
                .AddProjectDataHandlingServices()
                .AddDataServices()
                .AddMonitoringServices()
                .AddMonitoringDataPersistenceService()
                .BuildServiceProvider(true);

        /// <summary>
        /// As the application's CryptoService (012).
        /// </summary>
        internal sealed class TestCryptoService : ICryptoService
        {
            /// <summary>
            /// Each ICryptoService member below forwards unchanged to this single instance, so
            /// every encrypt and decrypt in a provider goes through the same DataCrypter.
            /// </summary>
            private readonly DataCrypter _crypter = new DataCrypter("ORiN3.Configurator", 1000);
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
        /// A new DockControlStateDouble is handed out on each call, so no two callers share
        /// splitter values.
        /// </summary>
        internal sealed class DockControlStateCreatorDouble : IDockControlStateCreator
        {
            public IDockControlState CreateDockControlState() => new DockControlStateDouble();
        }

        /// <summary>
        /// The four splitter distances are plain properties that start at 0, and each setter stores
        /// its value as given, with no range check.
        /// </summary>
        private sealed class DockControlStateDouble : IDockControlState
        {
            public double BottomSplitterDistance { get; private set; }
            public double TopSplitterDistance { get; private set; }
            public double LeftSplitterDistance { get; private set; }
            public double RightSplitterDistance { get; private set; }
            public void SetBottomSplitterDistance(double value) => BottomSplitterDistance = value;
            public void SetTopSplitterDistance(double value) => TopSplitterDistance = value;
            public void SetLeftSplitterDistance(double value) => LeftSplitterDistance = value;
            public void SetRightSplitterDistance(double value) => RightSplitterDistance = value;
        }

        internal sealed class ProjectDisplayStateBuilderDouble : IProjectDisplayStateBuilder
        {
            /// <summary>
            /// A new empty list is returned on each call, so the default layout holds no dock
            /// states.
            /// </summary>
            public List<IDockState> BuildProjectDisplayState() => new();
        }

        internal sealed class ProjectDisplayStateCreatorDouble : IProjectDisplayStateCreator
        {
            public IProjectDisplayStateVault Create(IEnumerable<IDockState> defaultDockStates) => new ProjectDisplayStateVaultDouble(defaultDockStates);
        }

        /// <summary>
        /// Keeps the dock states in a list (the layout of an empty project).
        /// </summary>
        private sealed class ProjectDisplayStateVaultDouble : IProjectDisplayStateVault
        {
            private readonly List<IDockState> _defaults;
            /// <summary>
            /// The current states are kept apart from _defaults, so editing them leaves the
            /// defaults ready for ResetDockStates.
            /// </summary>
            private readonly List<IDockState> _states;

            public ProjectDisplayStateVaultDouble(IEnumerable<IDockState> defaults)
            {
                // Both lists are copies: the input is enumerated once here and _states is copied
                // again from _defaults, so adding to one never adds to the other.
                _defaults = defaults.ToList();
                _states = _defaults.ToList();
            }

            /// <summary>
            /// This starts at the UTC time the vault was built and keeps it until
            /// SetCreatedDateTime replaces it.
            /// </summary>
            public DateTime CreatedDateTime { get; private set; } = DateTime.UtcNow;
            /// <summary>
            /// The live list is handed out, not a copy, so a caller holding it sees every later
            /// change.
            /// </summary>
            public IEnumerable<IDockState> GetDockStates() => _states;
            public void SetCreatedDateTime(DateTime dateTime) => CreatedDateTime = dateTime;
            public void SetDockStates(IEnumerable<IDockState> dockStates) { _states.Clear(); _states.AddRange(dockStates); }
            public void AddDockStates(IEnumerable<IDockState> dockStates) => _states.AddRange(dockStates);
            public void AddDockState(IDockState dockState) => _states.Add(dockState);
            /// <summary>
            /// Every state with that id is removed, and nothing happens when none matches.
            /// </summary>
            public void RemoveDockState(Guid id) => _states.RemoveAll(x => x.Id == id);
            /// <summary>
            /// newIndex counts positions after the removal: for [A, B, C], moving 0 to 2 removes A
            /// to give [B, C] and then inserts A at the end, giving [B, C, A].
            /// </summary>
            public void MoveDockState(int oldIndex, int newIndex) { var s = _states[oldIndex]; _states.RemoveAt(oldIndex); _states.Insert(newIndex, s); }
            /// <summary>
            /// The id must be present, because FindIndex returns -1 for an unknown id and the index
            /// access then throws.
            /// </summary>
            public void MoveDockState(Guid id, int index) => MoveDockState(_states.FindIndex(x => x.Id == id), index);
            /// <summary>
            /// A state whose Id is already held is refused, while AddDockState adds without this
            /// check.
            /// </summary>
            public bool TryAddDockState(IDockState dockState) { if (_states.Any(x => x.Id == dockState.Id)) return false; _states.Add(dockState); return true; }
            /// <summary>
            /// Returns true when at least one state was removed.
            /// </summary>
            public bool TryRemoveDockState(Guid id) => _states.RemoveAll(x => x.Id == id) > 0;
            public Guid GetDockStateId(int source) => _states[source].Id;
            /// <summary>
            /// Single throws when no state, or more than one, has the id.
            /// </summary>
            public IDockState GetDockState(Guid id) => _states.Single(x => x.Id == id);
            /// <summary>
            /// Both the view-model type and the data ids must match, and zero or several matches
            /// throw.
            /// </summary>
            public IDockState GetDockState(Type viewModelType, IEnumerable<IDataIdInformation> dataIds) => _states.Single(x => x.ViewModelType == viewModelType && x.IsMatchDataIds(dataIds));
            /// <summary>
            /// Only the defaults are replaced, and the current states keep their content until
            /// ResetDockStates copies the new defaults over them.
            /// </summary>
            public void SetDefaultDockStates(IEnumerable<IDockState> dockStates) { _defaults.Clear(); _defaults.AddRange(dockStates); }
            public void ResetDockStates() { _states.Clear(); _states.AddRange(_defaults); }
            public void Dispose() { }
        }

        /// <summary>
        /// A service these tests never reach (dock states are only built when a layout holds some).
        /// </summary>
        public class UnusedServiceProxy : DispatchProxy
        {
            /// <summary>
            /// DispatchProxy routes every call made through the IDockingDataCreator proxy to this
            /// method, which throws with the method name, so any use shows up as a test failure.
            /// The class is public and unsealed because DispatchProxy.Create needs a proxy type it
            /// can derive from.
            /// </summary>
            protected override object Invoke(MethodInfo targetMethod, object[] args)
                => throw new NotSupportedException($"{targetMethod?.Name} is not used by these tests.");
        }
    }
}
