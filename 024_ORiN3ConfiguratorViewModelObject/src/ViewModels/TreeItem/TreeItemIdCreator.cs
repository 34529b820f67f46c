/*
 * Produces tree item Ids through the ITreeItemIdCreator interface. The parameterless overload
 * creates a new random Guid, and the other wraps the Guid it is given.
 */
using System;
using Design.ORiN3.Configurator.ViewModel.ObjectExplorer;

namespace ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.TreeItem
{
    internal class TreeItemIdCreator : ITreeItemIdCreator
    {
        /// <summary>
        /// ツリーリストのIDを作成する
        /// </summary>
        /// <returns>ツリーリストのID</returns>
        public ITreeItemId Create()
        {
            return new TreeItemId();
        }

        /// <summary>
        /// ツリーリストのIDを作成する
        /// </summary>
        /// <param name="id">ツリーリストのID</param>
        /// <returns>ツリーリストのID</returns>
        public ITreeItemId Create(Guid id)
        {
            // Guid.Empty passed here gives the same value that TreeItemId.CreateEmpty returns.
            return new TreeItemId(id);
        }
    }
}
