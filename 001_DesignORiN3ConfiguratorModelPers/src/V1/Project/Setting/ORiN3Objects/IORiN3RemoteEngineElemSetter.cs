using System;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects
{
    /// <summary>
    /// <see cref="ORiN3RemoteEngineElem"/>のデータセットインターフェース
    /// </summary>
    public interface IORiN3RemoteEngineElemSetter : IDataSetter<ORiN3RemoteEngineElem>
    {
        /// <summary>
        /// ID
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// 名前
        /// </summary>
        string Name { get; }

        /// <summary>
        /// 備考 
        /// </summary>
        string Comment { get; }

        /// <summary>
        /// リモートサーバのホスト
        /// </summary>
        string Host { get; }

        /// <summary>
        /// リモートサーバのポート
        /// </summary>
        int Port { get; }

        /// <summary>
        /// ポートの手動指定
        /// </summary>
        int ManualPort { get; }

        /// <summary>
        /// 手動ポートが指定されているか
        /// </summary>
        bool ManualPortSpecified { get; }

        /// <summary>
        /// 接続先のプロトコル
        /// </summary>
        ProtocolType Protocol { get; }

        /// <summary>
        /// クライアント証明書ファイルのパス(相対パス)
        /// </summary>
        string CertificateFile { get; }

        /// <summary>
        /// クライアント証明書ファイルのパスワード
        /// </summary>
        string CertificatePassword { get; }
    }
}
