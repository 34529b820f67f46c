using System;
using System.ComponentModel.DataAnnotations;
using Galvolix.CommonUtilities.IO.Persistence.DataAttribute;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.Telemetry;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects
{
    /// <summary>
    /// プロジェクト設定データファイルの <see cref="ORiN3ObjectsDataV2.ORiN3RootInfo"/>を表す要素
    /// </summary>
    /// <seealso cref="ORiN3ObjectsDataV2.ORiN3RootInfo"/>
    public enum ORiN3RootObjectElem
    {
        /// <summary>
        /// ユニークなIDを表す要素
        /// </summary>
        /// <remarks>文字列。ユニークなID</remarks>
        [GuidValue]
        Id,
        /// <summary>Alias of <see cref="Id"/>.</summary>
        [GuidValue]
        ID = Id,

        /// <summary>
        /// 名前を表す要素
        /// </summary>
        /// <remarks>文字列。最大の文字列長は128</remarks>
        [StringValue(SizeLimit.NameSize), Required]
        Name,

        /// <summary>
        /// オブジェクトを使用するかどうかを表す要素
        /// </summary>
        /// <remarks>ブール値</remarks>
        [BoolValue]
        IsEnabled,

        /// <summary>
        /// 備考を表す要素
        /// </summary>
        /// <remarks>文字列。最大の文字列長は300</remarks>
        [StringValue(SizeLimit.CommentSize)]
        Comment,

        /// <summary>
        /// ORiN上のオブジェクト名を表す要素
        /// </summary>
        /// <remarks>文字列。</remarks>
        [StringValue(maxLength: Int32.MaxValue)]
        ORiN3ObjectName,

        /// <summary>
        /// プロバイダIDを表す要素
        /// </summary>
        /// <remarks>文字列．プロバイダID．最大の文字列長は256</remarks>
        [StringValue(SizeLimit.ProviderIdSize)]
        ProviderId,

        /// <summary>
        /// ORiNのバージョンを表す要素
        /// </summary>
        /// <remarks>文字列．最大の文字列長は128</remarks>
        [StringValue(SizeLimit.VersionSize)]
        Version,

        /// <summary>
        /// ホスト名のみ指定 or IPアドレスのみ指定 or 手動設定ポートを表す要素
        /// </summary>
        /// <remarks>文字列．ホスト名のみ指定 or IPアドレスのみ指定 or 手動設定ポート．最大の文字列長は253</remarks>
        [StringValue(SizeLimit.AddressSize)]
        Host,

        /// <summary>
        /// ポートの自動割り当てを表す要素
        /// </summary>
        /// <remarks>ブール値</remarks>
        [BoolValue]
        PortAutoAllocationEnabled,

        /// <summary>
        /// 自動割り当てでないポート番号を表す要素
        /// </summary>
        /// <remarks>整数．自動割り当てでないポート番号．最小値は0，最大値は65,535</remarks>
        [Int32Value(minValue: 0, maxValue: 65535)]
        Port,
        /// <summary>Alias of <see cref="Port"/>.</summary>
        [Int32Value(minValue: 0, maxValue: 65535)]
        PortForSaving = Port,

        /// <summary>
        /// スレッドセーフにするかどうかを表す要素
        /// </summary>
        /// <remarks>ブール値</remarks>
        [BoolValue]
        IsThreadSafeMode,

        /// <summary>
        /// リモートエンジンの計装設定を反映するかどうかを表す要素
        /// </summary>
        /// <remarks>ブール値</remarks>
        [BoolValue]
        UseRemoteEngineTelemetrySetting,

        /// <summary>
        /// ORiNログレベルの設定を表す要素
        /// </summary>
        /// <remarks>文字列．最大の文字列長は128</remarks>
        [StringValue(128)]
        LogLevel,

        /// <summary>
        /// リモート接続に使用するプロトコルを表す要素
        /// </summary>
        /// <remarks>文字列．プロトコル</remarks>
        [EnumValue(typeof(ProtocolType))]
        Protocol,

        /// <summary>
        /// クライアント証明書ファイルを指定するかを表す要素
        /// </summary>
        /// <remarks>ブール値</remarks>
        [BoolValue]
        SpecifyCertificate,

        /// <summary>
        /// クライアント証明書ファイルのパスを表す要素
        /// </summary>
        /// <remarks>文字列．最大の文字列長は260</remarks>
        [StringValue(SizeLimit.CertificatePathSize)]
        CertificateFile,

        /// <summary>
        /// クライアント証明書ファイルのパスワードを表す要素
        /// </summary>
        /// <remarks>文字列．最大の文字列長は200</remarks>
        [StringValue(SizeLimit.CertificatePasswordSize)]
        CertificatePassword,

        /// <summary>
        /// プロジェクト設定データファイルの <see cref="TelemetryEndpointElem"/>の配列
        /// </summary>
        [ArrayChildren(typeof(TelemetryEndpointElem))]
        TelemetryEndpoints,

        /// <summary>
        /// プロジェクト設定データファイルの <see cref="ExtensionElem"/>の配列
        /// </summary>
        [ArrayChildren(typeof(ExtensionElem))]
        Extension
    }
}
