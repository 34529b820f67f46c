namespace ORiN3.RemoteEngine.Core.Configs;

/// <summary>PFX設定情報</summary>
public record PfxConfig(PfxData[] Data);
