namespace ORiN3.RemoteEngine.Core.Configs;

/// <summary>認可の削除パラメータ情報</summary>
public record DeleteAuthorityParameter(string Id);
