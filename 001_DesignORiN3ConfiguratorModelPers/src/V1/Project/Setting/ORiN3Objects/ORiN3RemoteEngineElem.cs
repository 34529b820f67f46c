using Galvolix.CommonUtilities.IO.Persistence.DataAttribute;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects
{
    /// <summary>
    /// プロジェクト設定データファイルの <see cref="ORiN3ObjectsDataV2.ORiN3RemoteEngineInfo"/>を表す要素
    /// </summary>
    /// <seealso cref="ORiN3ObjectsDataV2.ORiN3RemoteEngineInfo"/>
    public enum ORiN3RemoteEngineElem
    {
        /// <summary>
        /// ユニークなIDを表す要素
        /// </summary>
        /// <remarks>文字列．ユニークなID</remarks>
        [GuidValue]
        Id,

        /// <summary>
        /// 名前を表す要素
        /// </summary>
        /// <remarks>文字列．最大の文字列長は128</remarks>
        [StringValue(SizeLimit.NameSize)]
        Name,

        /// <summary>
        /// 備考 を表す要素
        /// </summary>
        /// <remarks>文字列．最大の文字列長は300</remarks>
        [StringValue(SizeLimit.CommentSize)]
        Comment,

        /// <summary>
        /// リモートサーバのホストを表す要素
        /// </summary>
        /// <remarks>文字列．リモートサーバのホスト．最大の文字列長は253</remarks>
        [StringValue(SizeLimit.AddressSize)]
        Host,

        /// <summary>
        /// リモートサーバのポートを表す要素
        /// </summary>
        /// <remarks>整数．リモートサーバのポート．最小値は0，最大値は65,535</remarks>
        [Int32Value(minValue: 0, maxValue: 65535)]
        Port,

        /// <summary>
        /// ポートの手動指定を表す要素
        /// </summary>
        /// <remarks>整数．ポートの手動指定．最小値は0，最大値は65,535</remarks>
        [Int32Value(minValue: 0, maxValue: 65535)]
        ManualPort,

        /// <summary>
        /// 手動ポートが指定されているかを表す要素
        /// </summary>
        /// <remarks>ブール値</remarks>
        [BoolValue]
        ManualPortSpecified,

        /// <summary>
        /// 接続先のプロトコルを表す要素
        /// </summary>
        /// <remarks>文字列．プロトコル</remarks>
        [EnumValue(typeof(ProtocolType))]
        Protocol,

        /// <summary>
        /// クライアント証明書ファイルのパス(相対パス)を表す要素
        /// </summary>
        /// <remarks>文字列．最大の文字列長は260</remarks>
        [StringValue(SizeLimit.CertificatePathSize)]
        CertificateFile,

        /// <summary>
        /// クライアント証明書ファイルのパスワードを表す要素
        /// </summary>
        /// <remarks>文字列．最大の文字列長は200</remarks>
        [StringValue(SizeLimit.CertificatePasswordSize)]
        CertificatePassword
    }
}
