/*
 * Builds ORiN3 object vaults and hands each one the messenger and diff-key creator this factory
 * was constructed with. The parameterless Create makes a brand-new vault and delegates to the full
 * overload, which can also rebuild a vault from a known id, diff key and creation time.
 */
using System;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    internal class ORiN3ObjectsVaultFactory : IORiN3ObjectsVaultFactory
    {
        private readonly IMessenger _messenger;

        private readonly IDiffKeyDataCreator _diffKeyDataCreator;

        private readonly IAppStateVault _appStateVault;


        /// <param name="messenger"></param>
        /// <param name="diffKeyDataCreator"></param>
        /// <param name="appStateVault"></param>
        public ORiN3ObjectsVaultFactory(IMessenger messenger, IDiffKeyDataCreator diffKeyDataCreator, IAppStateVault appStateVault)
        {
            _messenger = messenger;
            _diffKeyDataCreator = diffKeyDataCreator;
            _appStateVault = appStateVault;
        }

        /// <summary>
        /// A new vault gets a random Guid, a diff key freshly made by the creator, and the current
        /// time in UTC.
        /// </summary>
        public IORiN3ObjectsVault Create()
        {
            return Create(
                id: Guid.NewGuid(),
                diffKey: _diffKeyDataCreator.CreateDiffKey(),
                createdDatetime: DateTime.UtcNow);
        }
        /// <param name="id"></param>
        /// <param name="diffKey"></param>
        /// <param name="createdDatetime"></param>
        public IORiN3ObjectsVault Create(Guid id, IDiffKeyData diffKey, DateTime createdDatetime)
        {
            // The object limit is read from the tree item state each time Create runs, not when
            // the factory is constructed, so a change to MaxCount affects vaults made afterwards.
            return new ORiN3ObjectsVault(
                messenger: _messenger,
                diffKeyDataCreator: _diffKeyDataCreator,
                id: id,
                diffKey: diffKey,
                maxObjectCount: _appStateVault.TreeItemState.MaxCount,
                createdDatetime: createdDatetime);
        }
    }
}
