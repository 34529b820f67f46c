using System.ComponentModel.DataAnnotations;
using Galvolix.CommonUtilities.IO.Persistence.DataAttribute;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Monitoring
{
    /// <summary>
    /// 監視設定データファイルの内容を表す要素
    /// </summary>
    /// <seealso cref="V1.Project.Monitoring.MonitoringDataV1"/>
    public enum MonitoringDataElem
    {
        /// <summary>
        /// MonitoringDataV1Xmlのバージョン情報
        /// </summary>
        [Child(typeof(DataInformationElem)), Required]
        DataInformation,
        /// <summary>
        /// 監視対象とする <see cref="MonitoringGroupInfo"/>の配列
        /// </summary>
        [ArrayChildren(typeof(MonitoringGroupElem))]
        MonitoringGroups
        // Alias of MonitoringGroups.
        , [ArrayChildren(typeof(MonitoringGroupElem))] GroupMonitorings = MonitoringGroups
    }

    /// <summary>
    /// 監視設定データファイルの <see cref="MonitoringGroupInfo"/>を表す要素
    /// </summary>
    /// <seealso cref="V1.Project.Monitoring.MonitoringDataV1.MonitoringGroupInfo"/>
    public enum MonitoringGroupElem
    {
        /// <summary>
        ///  MonitoringGroupInfoのID
        /// </summary>
        [GuidValue]
        Id,
        /// <summary>
        ///  MonitoringGroupInfoのインデックス
        /// </summary>
        [Int32Value]
        Index,
        /// <summary>
        ///  MonitoringGroupInfoの自動監視の有無
        /// </summary>
        [BoolValue]
        AutoSamping,
        /// <summary>Alias of <see cref="AutoSamping"/>.</summary>
        [BoolValue]
        AutoSampling = AutoSamping,
        /// <summary>
        ///  MonitoringGroupInfoの監視間隔
        /// </summary>
        [Int32Value]
        Interval,
        /// <summary>
        /// 監視対象とする <see cref="MonitoringTargetInfo"/>の配列
        /// </summary>
        [ArrayChildren(typeof(MonitoringTargetElem))]
        MonitoringTargets
        // Alias of MonitoringTargets.
        , [ArrayChildren(typeof(MonitoringTargetElem))] MonitoringTargetElems = MonitoringTargets
    }

    /// <summary>
    /// 監視設定データファイルの <see cref="MonitoringTargetInfo"/>を表す要素
    /// </summary>
    /// <seealso cref="V1.Project.Monitoring.MonitoringDataV1.MonitoringTargetInfo"/>
    public enum MonitoringTargetElem
    {
        /// <summary>
        ///  IDの内容を表す要素
        /// </summary>
        [GuidValue]
        Id,
        /// <summary>
        /// Nameの内容を表す要素
        /// </summary>
        [StringValue]
        Name
    }
}
