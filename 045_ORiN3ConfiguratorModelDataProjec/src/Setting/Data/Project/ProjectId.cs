using System;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;

/// <summary>
/// プロジェクトID クラス
/// </summary>
public readonly struct ProjectId : IId<IProjectData>
{
    /// <summary>
    /// GUID 変数
    /// </summary>
    private readonly Guid _guid;

    /// <summary>
    /// 空のプロジェクトID取得設定
    /// </summary>
    public static readonly ProjectId Empty = new ProjectId(Guid.Empty);

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="id">プロジェクトID</param>
    public ProjectId(Guid id)
    {
        _guid = id;
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ProjectId() : this(Guid.NewGuid())
    {
    }

    /// <summary>
    /// 等値性確認
    /// </summary>
    /// <param name="other">対象</param>
    /// <returns>等しい場合true</returns>
    public bool Equals(IId<IProjectData>? other)
    {
        // Only another ProjectId can be equal. A different IId type that wraps the same GUID
        // compares as not equal.
        if ((other is null) || (this.GetType() != other.GetType()))
        {
            return false;
        }
        else
        {
            var otherProjectId = (ProjectId)other;
            // After the type check, equality depends only on the GUID, so Empty equals any
            // ProjectId built from Guid.Empty.
            return _guid == otherProjectId._guid;
        }
    }

    /// <summary>
    /// 文字列変換
    /// </summary>
    /// <returns>GUID文字列</returns>
    public override string ToString() => _guid.ToString();
}
