/*
 * A value-type identifier for tree items that wraps a single Guid. Equality compares Guids, but
 * only against other TreeItemId values.
 */
using System;
using Design.ORiN3.Configurator.ViewModel.ObjectExplorer;

namespace ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.TreeItem
{
    /// <summary>
    /// TreeViewにて使用されるツリーリストのIDを表します
    /// </summary>
    internal readonly struct TreeItemId(Guid id) : ITreeItemId, IEquatable<ITreeItemId>
    {
        /// <summary>
        /// ツリーリストのIDとして扱うGUID
        /// </summary>
        private readonly Guid _guid = id;

        public static TreeItemId CreateEmpty()
        {
            return new TreeItemId(Guid.Empty);
        }

        /// <summary>
        /// This explicit parameterless constructor makes new TreeItemId() create a fresh random
        /// Guid, while default(TreeItemId) still holds Guid.Empty.
        /// </summary>
        public TreeItemId() : this(Guid.NewGuid())
        {
        }

        /// <summary>
        /// 自身と引数が同じかを判断する
        /// </summary>
        /// <param name="other">比較対象</param>
        /// <returns>同じならばtrue</returns>
        public bool Equals(ITreeItemId? other)
        {
            // Other ITreeItemId implementations never compare equal, even when they hold the same
            // Guid.
            if (other == null || GetType() != other.GetType())
            {
                return false;
            }

            var value = (TreeItemId)other;
            return _guid.Equals(value._guid);
        }

        public override string ToString()
        {
            return _guid.ToString();
        }
    }
}
