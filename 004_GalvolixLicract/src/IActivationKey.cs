namespace Galvolix.Licract;

/// <summary>
/// アクティベートキーの情報を保持するインターフェースです。
/// </summary>
public interface IActivationKey
{
    /// <summary>
    /// ライセンス内容によって変化する暗号化された文字列
    /// </summary>
    public string Content { get; }
    /// <summary>
    /// ライセンスタイプ。アクティベートキーの周囲を覆う文字列
    /// </summary>
    public string LicenseType { get; }
    /// <summary>
    /// ライセンスでロックするデバイスの制限
    /// </summary>
    public string KeyType { get; }
}
