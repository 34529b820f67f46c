/*
 * Carries one click on a log row: the clicked item plus which mouse button and modifier keys were
 * involved, all fixed at construction.
 */
using System;

namespace ORiN3.Configurator.ViewModel.ConfiguratorLog
{
    /// <summary>
    /// <see cref="LogItemViewModel">ログ</see>クリックイベントの引数。
    /// </summary>
    public class LogClickedEventArgs : EventArgs
    {
        /// <summary>
        /// クリックされたログ。
        /// </summary>
        public LogItemViewModel ClickedLog { get; }

        /// <summary>
        /// マウスの右ボタンでクリックされたかどうか。
        /// </summary>
        public bool IsRightClicked { get; }

        /// <summary>
        /// Shiftキーが押下されていたかどうか。
        /// </summary>
        public bool IsShiftKeyDown { get; }

        /// <summary>
        /// Ctrlキーが押下されていたかどうか。
        /// </summary>
        public bool IsCtrlKeyDown { get; }

        /// <summary>
        /// All four values are stored as given and exposed read-only; clickedLog is not checked for
        /// null.
        /// </summary>
        public LogClickedEventArgs(LogItemViewModel clickedLog, bool isRightClicked, bool isShiftKeyDown, bool isCtrlKeyDown)
        {
            ClickedLog = clickedLog;
            IsRightClicked = isRightClicked;
            IsShiftKeyDown = isShiftKeyDown;
            IsCtrlKeyDown = isCtrlKeyDown;
        }
    }
}
