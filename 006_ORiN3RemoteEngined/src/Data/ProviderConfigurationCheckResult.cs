using Design.ORiN3.RemoteEngineEx.V1;

namespace ORiN3.RemoteEngined.Data
{
    /// <summary>
    /// プロバイダ追加設定チェック結果
    /// </summary>
    /// <param name="RemoteEngineResultCode"></param>
    /// <param name="Message"></param>
    public record ProviderConfigurationCheckResult(int RemoteEngineResultCode, string Message) : IProviderConfigurationCheckResult
    {
    }
}
