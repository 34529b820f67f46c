using System;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Workspace;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.Workspace;

/// <summary>
/// ワークスペースデータ クラス
/// </summary>
public class WorkspaceData : IWorkspaceData
{   
    public WorkspaceData(IId<IWorkspaceData> id, IDiffKeyData diffKey, DateTime createdDateTime)
    {
        Id = id;
        DiffKey = diffKey;
        CreatedDateTime = createdDateTime;
    }

    /// <summary>
    /// Id取得
    /// </summary>
    public IId<IWorkspaceData> Id { get; }

    /// <summary>
    /// DiffKey取得
    /// </summary>
    public IDiffKeyData DiffKey { get; }

    /// <summary>
    /// 生成日付時刻
    /// </summary>
    public DateTime CreatedDateTime { get; }

    /// <summary>
    /// 名前取得設定
    /// </summary>
    public string? Name { get; set; }

    /// <summary>
    /// コメント取得設定
    /// </summary>
    public string? Comment { get; set; }
}
