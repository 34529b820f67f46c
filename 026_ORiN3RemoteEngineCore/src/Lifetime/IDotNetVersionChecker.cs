namespace ORiN3.RemoteEngine.Core.Lifetime;

/// <summary>
/// dotnetコマンドがインストールするフレームワークのバージョン情報を取得するチェッカー
/// </summary>
public interface IDotNetVersionChecker
{
    /// <summary>
    /// dotnet --list-runtimesコマンドを実行し、インストールされているフレームワークのバージョンを一覧で取得する
    /// </summary>
    /// <returns></returns>
    Task<string[]> GetInstalledFrameworkVersionsAsync(CancellationToken token);
}
