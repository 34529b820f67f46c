using System.Diagnostics.CodeAnalysis;

namespace ORiN3.RemoteEngine.Core.Configs;

#region Import: ORiN3.Config

/// <summary>
/// 事前登録したProviderエンドポイントの定義
/// </summary>
[SuppressMessage("Major Code Smell", "S2344:Enumeration type names should not have \"Flags\" or \"Enum\" suffixes", Justification = "Other rules suppress")]
[SuppressMessage("CPU Usage", "CA1819:Properties should not return arrays", Justification = "This is an information object. It has no state.")]
public record ProviderEndpoint(string IPAddress, string Pfx);

#endregion Import: ORiN3.Config
