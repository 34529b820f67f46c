using System;

namespace ORiN3.RemoteEngined.Data
{
    /// <summary>
    /// パッケージ情報データクラス。
    /// </summary>
    /// <param name="Id">パッケージID</param>
    /// <param name="Version">バージョン</param>
    /// <param name="Description">説明</param>
    /// <param name="Authors">作成者</param>
    /// <param name="Title">タイトル</param>
    /// <param name="ProjectUrl">リンク</param>
    /// <param name="License">ライセンス</param>
    /// <param name="Icon">アイコン</param>
    /// <param name="ReleaseNotes">リリースノート</param>
    /// <param name="Copyright">著作権</param>
    /// <param name="Tags">タグ</param>
    internal record PackageInfo(string Id, string Version, string Description,
        string Authors, string Title, string ProjectUrl, string License, string Icon, string ReleaseNotes, string Copyright, string Tags)
    { }
}
