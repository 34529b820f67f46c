using Galvolix.Auth.Data;
using Grpc.Core;

namespace ORiN3.RemoteEngine.Core.Authorization;

/// <summary>
/// 認証機能が有効化され、かつgRPCの認証ヘッダーが付与されている場合、指定のProvider処理の実行を許可するかを検証する
/// </summary>
internal interface IAuthorizationValidator
{
    /// <summary>
    /// gRPC認証ヘッダーの付与がなかった、または不正である場合は例外が送出される
    /// </summary>
    /// <param name="methodName"></param>
    /// <param name="requestHeaders"></param>
    /// <param name="targets"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task ValidateAsync(string methodName, Metadata requestHeaders, AuthTarget[] targets, CancellationToken token);
}
