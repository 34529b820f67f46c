using System;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Workspace;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.Workspace;

/// <summary>
/// ワークスペースデータファクトリ クラス
/// </summary>
internal class WorkspaceDataFactory : IWorkspaceDataFactory
{
    /// <summary>
    /// DiffKeyデータ作成者 取得
    /// </summary>
    private IDiffKeyDataCreator _diffKeyDataCreator;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="diffKeyDataCreator">DiffKeyデータ作成者</param>
    public WorkspaceDataFactory(IDiffKeyDataCreator diffKeyDataCreator)
    {
        _diffKeyDataCreator = diffKeyDataCreator;
    }

    /// <summary>
    /// データ作成
    /// </summary>
    /// <returns>データ</returns>
    public IWorkspaceData Create()
    {
        // A new workspace gets a fresh GUID, a new DiffKey and the current UTC time. Use the other
        // overload when restoring saved data so the original ID, DiffKey and creation time are
        // kept.
        return Create(Guid.NewGuid(), _diffKeyDataCreator.CreateDiffKey(), DateTime.UtcNow);
    }

    /// <summary>
    /// データ作成
    /// </summary>
    /// <param name="projectId">ワークスペースID</param>
    /// <param name="diffKey">DiffKey</param>
    /// <param name="createdDateTime">生成日付時刻</param>
    /// <returns>データ</returns>
    public IWorkspaceData Create(Guid projectId, IDiffKeyData diffKey, DateTime createdDateTime)
    {
        // The raw GUID is wrapped in a WorkspaceId so that comparisons go through IId equality
        // instead of comparing GUIDs directly.
        var id = new WorkspaceId(projectId);
        return new WorkspaceData(id, diffKey, createdDateTime);
    }
}
