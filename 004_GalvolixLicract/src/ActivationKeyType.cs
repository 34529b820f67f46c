namespace Galvolix.Licract;

/// <summary>
/// アクティベートキーのタイプ
/// </summary>
public static class ActivationKeyType
{
    /// <summary>
    /// 固定端末番号
    /// </summary>
    public static readonly string Fixed = "fixed";
    /// <summary>
    /// UniqueId指定
    /// </summary>
    public static readonly string UniqueId = "uniqueId";
}
