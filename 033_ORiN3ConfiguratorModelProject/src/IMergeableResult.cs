using System.Collections.Generic;

namespace ORiN3.Configurator.Model.Project;

/// <summary>
/// マージ可能な結果
/// </summary>
/// <typeparam name="T">結果</typeparam>
internal interface IMergeableResult<T>
{
    /// <summary>
    /// 結果をマージする
    /// </summary>
    /// <param name="results">結果</param>
    /// <returns>マージした結果</returns>
    T Merge(IEnumerable<T> results);
}
