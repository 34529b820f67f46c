using System.Security.Cryptography.X509Certificates;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    /// <summary>
    /// ORiN3データのインターフェイス
    /// </summary>
    public interface IORiN3Data : IDisplayData, IData, IORiN3RootObjectObtainer, IORiN3ParentData, IORiN3ObjectData, IORiN3RootObjectRetainer, IORiN3ControllerObtainer, IORiN3ModuleObtainer, IORiN3EventObtainer, IORiN3FileObtainer, IORiN3JobObtainer, IORiN3StreamObtainer, IORiN3VariableObtainer
    {
        /// <summary>
        /// ID
        /// </summary>
        IId<IORiN3Data> Id { get; }

        /// <summary>
        /// プロトコル
        /// </summary>
        ProtocolType Protocol { get; set; }

        /// <summary>
        /// ORiN3のホスト
        /// </summary>
        string Host { get; set; }

        /// <summary>
        /// ORiN3のポート番号
        /// </summary>
        int Port { get; set; }

        /// <summary>
        /// 手動設定のポート番号
        /// </summary>
        int ManualPort { get; set; }

        /// <summary>
        /// 手動設定のポート指定の有効無効
        /// </summary>
        bool ManualPortSpecified { get; set; }

        /// <summary>
        /// 証明書のファイルパス
        /// </summary>
        string CertificateFile { get; set; }

        /// <summary>
        /// 証明書のパスフレーズ
        /// </summary>
        string CertificatePassword { get; set; }

        /// <summary>
        /// エンドポイントのUri
        /// </summary>
        Uri Uri { get; }

        /// <summary>
        /// 証明書
        /// </summary>
        X509Certificate2 Certificate { get; }

        /// <summary>
        /// エンドポイントの接続情報を設定する
        /// </summary>
        void SetEndpointConnection(string host, int port, ProtocolType protocol, string certificateFile, string certificatePassword);
    }
}
