using System.Diagnostics.CodeAnalysis;
using Galvolix.Auth.Data;

namespace ORiN3.RemoteEngine.Core.Configs;

#region Import: ORiN3.Config

/// <summary>
/// <see cref="ORiN3.RemoteEngine.Core.Authrization.AuthManager.SetAuthority(SetAuthorityParameter, out Authority)"/>に引き渡すためのパラメータ
/// </summary>
/// <param name="Name">権限の名前</param>
/// <param name="CreatedDatetime">作成日時 DateTime.ToString("O")</param>
/// <param name="Version">バージョン</param>
/// <param name="Effect">権限効果 "Allow" "Deny"</param>
/// <param name="Conditions">条件のリスト</param>
/// <param name="Comment">コメント</param>
[SuppressMessage("Major Code Smell", "S2344:Enumeration type names should not have \"Flags\" or \"Enum\" suffixes", Justification = "Other rules suppress")]
[SuppressMessage("CPU Usage", "CA1819:Properties should not return arrays", Justification = "This is an information object. It has no state.")]
public record SetAuthorityParameter(string Name, string CreatedDatetime, string Version, string Effect, AuthCondition[] Conditions, string Comment);

#endregion Import: ORiN3.Config
