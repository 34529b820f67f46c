using System.Diagnostics.CodeAnalysis;

namespace ORiN3.RemoteEngine.Core.Configs;

#region Import: ORiN3.Config

/// <summary>
/// RemoteEnginedを認証する方式を示す値
/// </summary>
/// <param name="Value">認証タイプ</param>
[SuppressMessage("Major Code Smell", "S2344:Enumeration type names should not have \"Flags\" or \"Enum\" suffixes", Justification = "Other rules suppress")]
[SuppressMessage("CPU Usage", "CA1819:Properties should not return arrays", Justification = "This is an information object. It has no state.")]
public record RemoteEnginedKey(string Value);

#endregion Import: ORiN3.Config
