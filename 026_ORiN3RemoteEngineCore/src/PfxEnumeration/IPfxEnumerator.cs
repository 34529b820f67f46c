using ORiN3.RemoteEngine.Core.Configs;
using ORiN3.RemoteEngine.Exceptions;

namespace ORiN3.RemoteEngine.Core.PfxEnumeration;

/// <summary>
/// 個人情報交換ファイル(*.pfx)を列挙する機能をもつクラスのインターフェース
/// </summary>
internal interface IPfxEnumerator
{
    /// <summary>
    /// 個人情報交換ファイル(*.pfx)を列挙する
    /// <para>証明書ファイルパスが設定ファイルに記載されている場合に実際に存在する証明書ファイルパスを列挙する。</para>
    /// </summary>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<(PfxData[] Values, RemoteEngineException[] Errors)> GetPfxsAsync(CancellationToken token);
}
