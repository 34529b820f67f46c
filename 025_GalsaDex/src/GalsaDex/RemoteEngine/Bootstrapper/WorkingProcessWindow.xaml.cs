/*
 * A window that lists the processes returned by a caller-supplied delegate and lets the user retry
 * until none remain, or cancel. DialogResult becomes true when a retry finds no processes and
 * false on cancel. Setting DialogResult requires the window to have been opened with ShowDialog.
 */
using System;
using System.Windows;

namespace GalsaDex.RemoteEngine.Bootstrapper
{
    /// <summary>
    /// Interaction logic for WorkingProcessWindow.xaml
    /// </summary>
    public partial class WorkingProcessWindow : Window
    {
        /// <summary>
        /// The delegate is called on load and again on each retry, so the list shows the processes
        /// found by the latest check.
        /// </summary>
        private readonly Func<string[]> _processGetter;

        public WorkingProcessWindow(Func<string[]> processGetter)
        {
            InitializeComponent();
            Title = Properties.Resources.InstallerTitle;
            ProcessMessage.Text = Properties.Resources.ProcessMessage;
            RetryButton.Content = Properties.Resources.RetryButton;
            CancelButton.Content = Properties.Resources.CancelButton;

            _processGetter = processGetter;
        }

        /// <summary>
        /// ウィンドウ読み込み時
        /// </summary>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // 連携サーバーのプロセスを列挙して表示する
            var processNames = _processGetter();
            // Loading only fills the list: if the first check finds nothing, the window stays open
            // until Retry or Cancel.
            foreach (var processName in processNames) ProcessList.Items.Add(processName);
        }

        /// <summary>
        /// 再試行ボタンクリック時
        /// </summary>
        private void RetryButtonClick(object sender, RoutedEventArgs e)
        {
            var processNames = _processGetter();

            // The list is cleared before refilling so entries from the previous check do not
            // linger.
            ProcessList.Items.Clear();
            foreach (var processName in processNames) ProcessList.Items.Add(processName);

            // 連携サーバーの動作中プロセスがなくなったらウィンドウを閉じて次の処理を進める
            if (processNames.Length == 0)
            {
                DialogResult = true;
                Close();
            }
        }

        /// <summary>
        /// キャンセルボタンクリック時
        /// </summary>
        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
