using System;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Workspace;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages;
using ORiN3.Configurator.Model.Data.Project.Setting.Data.Workspace;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;

/// <summary>
/// プロジェクトデータ クラス
/// </summary>
internal class ProjectData : ObservableRecipient, IRecipient<CurrentProjectSavedMessage>, IProjectData
{
    /// <summary>
    /// DiffKeyデータ 変数
    /// </summary>
    private readonly IDiffKeyDataUpdatable _diffKey;

    /// <summary>
    /// 名前 変数
    /// </summary>
    private string? _name;

    /// <summary>
    /// コメント 変数
    /// </summary>
    private string? _comment;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="id">ProjectID</param>
    /// <param name="diffKey">DiffKeyデータ</param>
    /// <param name="name">名前</param>
    /// <param name="comment">コメント</param>
    /// <param name="createdDatetime">作成日付時刻</param>
    /// <param name="messenger">Messenger</param>
    internal ProjectData(IMessenger messenger, IId<IProjectData> id, IDiffKeyDataUpdatable diffKey, string? name, string? comment, DateTime createdDatetime)
        : base(messenger)
    {
        _diffKey = diffKey;
        _name = name;
        _comment = comment;
        Id = id;

        // Activating registers this recipient with the messenger, so a CurrentProjectSavedMessage
        // reaches Receive from construction onward.
        IsActive = true;

        CreatedDateTime = createdDatetime;
    }

    /// <summary>
    /// ProjectID取得
    /// </summary>
    public IId<IProjectData> Id { get; }

    /// <summary>
    /// DiffKeyデータ取得
    /// </summary>
    public IDiffKeyData DiffKey => _diffKey;

    /// <summary>
    /// 名前
    /// </summary>
    public string? Name
    {
        get => _name;
        set
        {
            // Setting the same name again does not update DiffKey, so the project does not become
            // modified.
            if (Name == value)
            {
                return;
            }

            _name = value;
            // Any real change updates DiffKey, which marks the project as differing from its
            // recorded state.
            _diffKey.Update();
        }
    }

    /// <summary>
    /// コメント
    /// </summary>
    public string? Comment
    {
        get => _comment;
        set
        {
            if (Comment == value)
            {
                return;
            }

            _comment = value;
            // As with Name, only a different value updates DiffKey.
            _diffKey.Update();
        }
    }

    /// <summary>
    /// 生成日付時刻 取得
    /// </summary>
    public DateTime CreatedDateTime { get; }

    public void Receive(CurrentProjectSavedMessage message)
    {
        // When the current project is saved, the present DiffKey state is recorded, so later
        // updates are measured from this save.
        _diffKey.Record();
    }
}
