/*
 * Represents one displayable log line. It keeps the raw timestamp, builds its display string once
 * in UTC or local time, and exposes the level and message as observable properties for binding.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels;
using Microsoft.Extensions.Logging;
using System;

namespace ORiN3.Configurator.ViewModel.ConfiguratorLog
{
    /// <summary>
    /// 1行ぶんのログ。
    /// </summary>
    public partial class LogItemViewModel : ObservableObject, ILogItemViewModel
    {
        /// <summary>
        /// ログ日時。
        /// </summary>
        public DateTime LogDateTime { get; private set; }

        /// <summary>
        /// 選択されているかどうか。
        /// </summary>
        [ObservableProperty]
        private bool _isSelected = false;

        /// <summary>
        /// フィルタにより表示するかどうか。
        /// </summary>
        public bool IsVisible { get; set; } = true;

        /// <summary>
        /// 表示名化された日時文字列。
        /// </summary>
        [ObservableProperty]
        private string _formattedDatetimeString;

        /// <summary>
        /// ログレベル。
        /// </summary>
        [ObservableProperty]
        private LogLevel _logLevel;

        /// <summary>
        /// メッセージ。
        /// </summary>
        [ObservableProperty]
        private string _message;

        public LogItemViewModel(DateTime dateTime, LogLevel logLevel, string message, AppDateTimeKind dateTimeKind)
        {
            this.LogDateTime = dateTime;
            // The incoming time is treated as UTC. With AppDateTimeKind.UTC it stays unchanged;
            // otherwise it shifts to the local zone, so 00:00 UTC shows as 09:00 on a UTC+9
            // machine. ConvertTimeFromUtc throws ArgumentException if dateTime has
            // DateTimeKind.Local.
            this.FormattedDatetimeString = (dateTimeKind == AppDateTimeKind.UTC ? TimeZoneInfo.ConvertTimeFromUtc(dateTime, TimeZoneInfo.Utc) : TimeZoneInfo.ConvertTimeFromUtc(dateTime, TimeZoneInfo.Local)).ToString(DisplayFormats.DateTimeFormat);
            this.LogLevel = logLevel;
            this.Message = message;
        }

        public override string ToString()
        {
            // Produces the display date, the level's enum name and the message separated by tabs,
            // e.g. the formatted date, then Error, then the message text.
            return $"{this.FormattedDatetimeString}\t{this.LogLevel}\t{this.Message}";
        }
    }
}
