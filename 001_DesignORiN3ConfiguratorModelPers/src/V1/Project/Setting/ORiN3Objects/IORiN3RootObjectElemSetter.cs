using System;
using System.Collections.Generic;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.Telemetry;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects
{
    /// <summary>
    /// <see cref="ORiN3RootObjectElem"/>のデータセットインターフェース
    /// </summary>
    public interface IORiN3RootObjectElemSetter : IDataSetter<ORiN3RootObjectElem>
    {
        /// <summary>
        /// ID
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// ルートオブジェクト名
        /// </summary>
        string Name { get; }

        /// <summary>
        /// オブジェクトを使用するかどうか
        /// </summary>
        bool IsEnabled { get; }

        /// <summary>
        /// 備考
        /// </summary>
        string Comment { get; }

        /// <summary>
        /// ORiN上のオブジェクト名
        /// </summary>
        string ORiN3ObjectName { get; }

        /// <summary>
        /// プロバイダID
        /// </summary>
        string ProviderId { get; }

        /// <summary>
        /// ORiNのバージョン
        /// </summary>
        string Version { get; }

        /// <summary>
        /// ホスト名のみ指定 or IPアドレスのみ指定 or 手動設定ポート
        /// </summary>
        string Host { get; }

        /// <summary>
        /// ポートの自動割り当て
        /// </summary>
        bool PortAutoAllocationEnabled { get; }

        /// <summary>
        /// 自動割り当てでないポート番号
        /// </summary>
        int Port { get; }

        /// <summary>
        /// スレッドセーフにするかどうか
        /// </summary>
        bool IsThreadSafeMode { get; }

        /// <summary>
        /// リモートエンジンの計装設定を反映するかどうか
        /// </summary>
        bool UseRemoteEngineTelemetrySetting { get; }

        /// <summary>
        /// ORiNログレベルの設定
        /// </summary>
        string LogLevel { get; }

        /// <summary>
        /// リモート接続に使用するプロトコル
        /// </summary>
        ProtocolType Protocol { get; }

        /// <summary>
        /// クライアント証明書ファイルを指定するか
        /// </summary>
        bool SpecifyCertificate { get; }

        /// <summary>
        /// クライアント証明書ファイルのパス
        /// </summary>
        string CertificateFile { get; }

        /// <summary>
        /// クライアント証明書ファイルのパスワード
        /// </summary>
        string CertificatePassword { get; }

        /// <summary>
        /// 計装のエンドポイント情報セッター
        /// </summary>
        IList<ITelemetryEndpointElemSetter> TelemetryEndpointElemSetters { get; }

        /// <summary>
        /// 拡張属性情報セッター
        /// </summary>
        IList<IExtensionElemSetter> ExtensionElemSetters { get; }
    }
}
