using System.Diagnostics.CodeAnalysis;

namespace ORiN3.RemoteEngine.Core.Configs;

#region Import: ORiN3.Config

/// <summary>
/// Pfx認証データ
/// </summary>
/// <param name="Id">指紋</param>
/// <param name="Pfx">Pfxファイルの内容</param>
/// <param name="Password">Pfxファイルのパスワード</param>
[SuppressMessage("Major Code Smell", "S2344:Enumeration type names should not have \"Flags\" or \"Enum\" suffixes", Justification = "Other rules suppress")]
[SuppressMessage("CPU Usage", "CA1819:Properties should not return arrays", Justification = "This is an information object. It has no state.")]
public record PfxData(string Id, byte[] Pfx, string Password);

#endregion Import: ORiN3.Config
