using System.Diagnostics.CodeAnalysis;
using Design.ORiN3.Provider.Core.V1.Telemetry;

namespace ORiN3.RemoteEngine.Core.Configs;

#region Import: ORiN3.Config

/// <summary>
/// プロキシ設定
/// </summary>
/// <param name="Setting">プロキシ利用設定</param>
/// <param name="Uri">プロキシURI</param>
[SuppressMessage("Major Code Smell", "S2344:Enumeration type names should not have \"Flags\" or \"Enum\" suffixes", Justification = "Other rules suppress")]
[SuppressMessage("CPU Usage", "CA1819:Properties should not return arrays", Justification = "This is an information object. It has no state.")]
public record ProxySettingData(ProxySetting Setting, string Uri);

#endregion Import: ORiN3.Config
