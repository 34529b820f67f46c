using System;
using System.Collections.Generic;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Monitoring
{
    /// <summary>
    /// <see cref="MonitoringGroupElem"/>のデータセットインターフェース
    /// </summary>
    public interface IMonitoringGroupElemSetter
    {
        /// <summary>
        ///  監視グループID
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// 監視グループのインデックス
        /// </summary>
        int Index { get; }

        /// <summary>
        /// 自動的に監視を開始するかどうか
        /// </summary>
        bool AutoSampling { get; }

        /// <summary>
        /// 監視間隔 
        /// </summary>
        int Interval { get; }

        /// <summary>
        /// 監視対象情報セッタ
        /// </summary>
        IList<IMonitoringTargetElemSetter> MonitoringTargetElemSetters { get; }
    }
}
