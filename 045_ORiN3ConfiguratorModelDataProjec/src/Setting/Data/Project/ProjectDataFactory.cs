using System;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;

/// <summary>
/// プロジェクトデータファクトリ クラス
/// </summary>
internal class ProjectDataFactory : IProjectDataFactory
{
    /// <summary>
    /// Messenger変数
    /// </summary>
    private IMessenger _messenger;

    /// <summary>
    /// DiffKeyデータ作成者 取得
    /// </summary>
    private IDiffKeyDataCreator _diffKeyDataCreator;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="messenger">Messenger</param>
    /// <param name="diffKeyDataCreator">DiffKey作成者</param>
    public ProjectDataFactory(IMessenger messenger, IDiffKeyDataCreator diffKeyDataCreator)
    {
        _messenger = messenger;
        _diffKeyDataCreator = diffKeyDataCreator;
    }

    /// <summary>
    /// データ作成
    /// </summary>
    /// <returns>データ</returns>
    public IProjectData Create()
    {
        // A new project starts with empty strings, not null, for name and comment. It also gets a
        // fresh GUID, a new DiffKey and the current UTC time.
        return Create(Guid.NewGuid(), _diffKeyDataCreator.CreateDiffKey(), string.Empty, string.Empty, DateTime.UtcNow);
    }

    /// <summary>
    /// データ作成
    /// </summary>
    /// <param name="projectId">ProjectID</param>
    /// <param name="diffKey">DiffKeyデータ</param>
    /// <param name="name">名前</param>
    /// <param name="comment">コメント</param>
    /// <param name="createdDatetime">作成日付時刻</param>
    /// <returns>ノード</returns>
    public IProjectData Create(Guid projectId, IDiffKeyDataUpdatable diffKey, string? name, string? comment, DateTime createdDatetime)
    {
        // The shared messenger is passed to every ProjectData so that each one receives the save
        // message.
        var id = new ProjectId(projectId);
        return new ProjectData(_messenger, id, diffKey, name, comment, createdDatetime);
    }
}
