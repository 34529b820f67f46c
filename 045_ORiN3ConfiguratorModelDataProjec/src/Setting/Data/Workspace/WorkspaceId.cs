using System;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Workspace;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.Workspace;

/// <summary>
/// ワークスペースID クラス
/// </summary>
public readonly struct WorkspaceId : IId<IWorkspaceData>
{
    /// <summary>
    /// GUID 変数
    /// </summary>
    private readonly Guid _guid;

    /// <summary>
    /// 空のワークスペースID取得設定
    /// </summary>
    public static readonly WorkspaceId Empty = new WorkspaceId(Guid.Empty);

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="id">ワークスペースID</param>
    public WorkspaceId(Guid id)
    {
        // Guid.Empty is accepted here, and that is how Empty is built.
        _guid = id;
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public WorkspaceId() : this(Guid.NewGuid())
    {
    }

    /// <summary>
    /// 等値性確認
    /// </summary>
    /// <param name="other">対象</param>
    /// <returns>等しい場合true</returns>
    public bool Equals(IId<IWorkspaceData>? other)
    {
        // The exact runtime type must match. An IId of another implementation that wraps the same
        // GUID never counts as equal.
        if ((other is null) || (GetType() != other.GetType()))
        {
            return false;
        }
        else
        {
            var otherProjectId = (WorkspaceId)other;
            // The type check above makes this unboxing cast safe. Equality then depends only on
            // the GUID.
            return _guid == otherProjectId._guid;
        }
    }

    /// <summary>
    /// 文字列変換
    /// </summary>
    /// <returns>GUID文字列</returns>
    public override string ToString() => _guid.ToString();
}
