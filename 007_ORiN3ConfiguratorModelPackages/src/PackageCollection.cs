/*
 * Stores packages keyed by string, kept in order by the default string comparer of
 * SortedDictionary.
 */
using System.Collections.Generic;

namespace ORiN3.Configurator.Model.Packages
{
    /// <summary>
    /// パッケージのコレクションを表します。
    /// パッケージIDをキーにしたソート済み辞書です。
    /// </summary>
    internal class PackageCollection : SortedDictionary<string, Package>
    {
        public PackageCollection()
        { }
    }
}
