using Galvolix.Logging;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;

namespace ORiN3.Configurator.ViewModel.ConfiguratorLog
{
    /// <summary>
    /// <see cref="ILogData"/>に対するメソッド拡張。
    /// </summary>
    public static class ILogDataExtensions
    {
        /// <summary>
        /// <see cref="ILogData"/>を<see cref="LogItemViewModel"/>に変換する。
        /// </summary>
        /// <param name="logData"><see cref="ILogData"/>。</param>
        /// <param name="dateTimeKind">画面に表示するのに必要な時刻種別の設定。</param>
        /// <returns><see cref="LogItemViewModel"/>。</returns>
        public static LogItemViewModel ToViewModel(this ILogData logData, AppDateTimeKind dateTimeKind)
        {
            // The time is passed as stored; LogItemViewModel treats it as UTC and converts it for
            // display using dateTimeKind.
            return new LogItemViewModel(logData.CreatedDateTime, logData.LogLevel, logData.Message, dateTimeKind);
        }
    }
}
