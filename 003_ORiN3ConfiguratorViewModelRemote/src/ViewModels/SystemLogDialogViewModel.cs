/*
 * Lets the user download a remote host's system logs, either Windows event logs or the Linux
 * journal, into a local file. OnDialogOpened reads a SystemLogDialogParameters value stored under
 * ParameterKey and uses it to set the OS flags, the host label and the checkable list of event log
 * names. The bound properties then hold the user's date range, language and log name choices until
 * the DownloadLog command reads them. DownloadLog validates those choices and asks for a save
 * path, then runs the download inside the busy dialog through a system log service built from the
 * single ORiN3 object's Uri and certificate, and finally reports the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Abstractions;
using System.Runtime.InteropServices;
using System.Windows;

using Prism.Services.Dialogs;

using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;

using Galvolix.CommonUtilities.IO.Abstractions;

using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Logging;
using ORiN3.Configurator.ViewModel.RemoteEngineService.Properties;
using Message.Client.Galvolix.Logging;
using Message.Galvolix.Logging;
using Setting = Design.ORiN3.Configurator.Model.Data.Project.Setting;

namespace ORiN3.Configurator.ViewModel.RemoteEngineService.ViewModels
{
    /// <summary>
    /// システムログダイアログのViewModel
    /// </summary>
    public partial class SystemLogDialogViewModel : ObservableObject, IDialogAware
    {
        /// <summary>
        /// All six services come from the constructor and are never reassigned; DownloadLog is the
        /// only method that uses them.
        /// </summary>
        private readonly IFileSystem _fileSystem;
        private readonly ILoggingServiceFactory _loggingServiceFactory;
        private readonly IORiN3ConfiguratorCommonDialogService _commonDialogService;
        private readonly IORiN3ConfiguratorBusyDialogService _busyDialogService;
        private readonly IORiN3ConfiguratorMessageBoxService _messageBoxService;
        private readonly Setting.Data.Project.IProjectsVault _projectsVault;

        /// <summary>
        /// システムログダイアログのパラメータを取得するときに使用するKey
        /// </summary>
        internal static readonly string ParameterKey = nameof(SystemLogDialogParameters);

        /// <summary>
        /// デフォルトでチェックされているWindowsイベントログ名の一覧
        /// </summary>
        private static readonly string[] _defaultCheckedLogNames = ["Application", "System", "Security"];

        /// <summary>
        /// システムログダイアログのViewModelを初期化します
        /// </summary>
        /// <param name="fileSystem">ファイルシステム</param>
        /// <param name="loggingServiceFactory">ログサーバー接続サービスのファクトリ</param>
        /// <param name="commonDialogService">共通ダイアログサービス</param>
        /// <param name="busyDialogService">ビジーダイアログサービス</param>
        /// <param name="messageBoxService">メッセージボックスサービス</param>
        /// <param name="projectsVault">プロジェクトリポジトリ</param>
        public SystemLogDialogViewModel(
            IFileSystem fileSystem,
            ILoggingServiceFactory loggingServiceFactory,
            IORiN3ConfiguratorCommonDialogService commonDialogService,
            IORiN3ConfiguratorBusyDialogService busyDialogService,
            IORiN3ConfiguratorMessageBoxService messageBoxService,
            Setting.Data.Project.IProjectsVault projectsVault)
        {
            _fileSystem = fileSystem;
            _loggingServiceFactory = loggingServiceFactory;
            _commonDialogService = commonDialogService;
            _busyDialogService = busyDialogService;
            _messageBoxService = messageBoxService;
            _projectsVault = projectsVault;

            // These defaults apply until OnDialogOpened runs: no date range, both languages
            // selected, and an empty log list, so the Where in DownloadLog still has something to
            // enumerate when no names are passed in.
            _isLinux = true;
            _runtimeInformation = string.Empty;
            _isSelectedNotSpecifiedDate = true;
            _windowsEventLogNames = Array.Empty<WindowsLogNameData>();
            _isSelectedJapanese = true;
            _isSelectedEnglish = true;
        }

        /// <summary>
        /// ダイアログのタイトルを取得します
        /// </summary>
        public string Title => Resources.Title_SystemLogDialog;

        /// <summary>
        /// ダイアログが閉じられようとしている時に発生するイベント
        /// </summary>
        public event Action<IDialogResult>? RequestClose
        {
            // The accessors discard every handler, so this view model never asks the dialog host
            // to close the dialog.
            add { }
            remove { }
        }

        /// <summary>
        /// システムログダイアログを開くタイミングで実行する処理
        /// </summary>
        /// <param name="parameters">システムログダイアログのパラメータ</param>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Throws or yields a default value according to Prism's GetValue if the caller did not
            // store the record under ParameterKey.
            var (hostName, oSPlatform, oSDescription, windowsEventLogNames) = parameters.GetValue<SystemLogDialogParameters>(ParameterKey);

            // The two flags are set independently, so a platform that is neither Windows nor Linux
            // leaves both false.
            IsWindows = oSPlatform == OSPlatform.Windows;
            IsLinux = oSPlatform == OSPlatform.Linux;

            // For example, host "srv" with description "Linux 6.1" gives "srv (Linux 6.1)".
            RuntimeInformation = hostName + " (" + oSDescription + ")";

            // When the names are null or empty, the list keeps its previous value, which is the
            // constructor's empty array on the first open.
            if (windowsEventLogNames is not null && windowsEventLogNames.Length != 0)
            {
                var list = new List<WindowsLogNameData>();

                foreach (var name in windowsEventLogNames)
                {
                    // Matching against the default names uses the default string equality, so it
                    // is case-sensitive.
                    list.Add(new()
                    {
                        IsChecked = _defaultCheckedLogNames.Contains(name),
                        Name = name
                    });
                }

                // Checked entries come first and each group is sorted by name; for example,
                // [System, Setup, Application] becomes Application, System, Setup. The query is
                // deferred, but it always yields the same WindowsLogNameData instances, so
                // IsChecked edits made through bindings are what DownloadLog later reads.
                WindowsEventLogNames = list.OrderByDescending(x => x.IsChecked).ThenBy(x => x.Name);
            }
        }

        /// <summary>
        /// ダイアログを閉じるようにユーザーが要求した際に発生するイベント
        /// </summary>
        /// <returns>常にtrue</returns>
        public bool CanCloseDialog()
        {
            return true;
        }

        /// <summary>
        /// システムログダイアログを閉じるタイミングで実行する処理
        /// </summary>
        public void OnDialogClosed() { }

        /// <summary>
        /// OSがWindowsであるかどうかのフラグ
        /// </summary>
        [ObservableProperty]
        private bool _isWindows;

        /// <summary>
        /// OSがLinuxであるかどうかのフラグ
        /// </summary>
        [ObservableProperty]
        private bool _isLinux;

        /// <summary>
        /// ラベル：ホスト名 (OSの名前)
        /// </summary>
        [ObservableProperty]
        private string _runtimeInformation;

        /// <summary>
        /// 日付指定なしを表すフラグ
        /// </summary>
        [ObservableProperty]
        private bool _isSelectedNotSpecifiedDate;

        /// <summary>
        /// 範囲日付指定を表すフラグ
        /// </summary>
        [ObservableProperty]
        private bool _isSelectedRangeDate;

        /// <summary>
        /// 範囲日付の始点
        /// </summary>
        [ObservableProperty]
        private DateTime? _startDate;

        /// <summary>
        /// 範囲日付の終点
        /// </summary>
        [ObservableProperty]
        private DateTime? _endDate;

        /// <summary>
        /// Windowsイベントログ名の一覧
        /// </summary>
        [ObservableProperty]
        private IEnumerable<WindowsLogNameData> _windowsEventLogNames;

        /// <summary>
        /// 日本語指定のフラグ
        /// </summary>
        [ObservableProperty]
        private bool _isSelectedJapanese;

        /// <summary>
        /// 英語指定のフラグ
        /// </summary>
        [ObservableProperty]
        private bool _isSelectedEnglish;

        /// <summary>
        /// Windowsイベントログ名のデータ
        /// </summary>
        public class WindowsLogNameData
        {
            /// <summary>
            /// 選択状態のフラグ
            /// </summary>
            public bool IsChecked { get; set; }

            /// <summary>
            /// Windowsイベントログ名
            /// </summary>
            public string Name { get; set; } = string.Empty;
        }

        /// <summary>
        /// ログをダウンロードします
        /// </summary>
        [RelayCommand]
        private void DownloadLog()
        {
            // Gathered before any validation. It is only used when IsWindows is true.
            var targetWindowsEventLogNames = WindowsEventLogNames.Where(name => name.IsChecked).Select(name => name.Name).ToArray();
            // When no range is selected, both bounds stay DateTime.MinValue, which passes the end
            // < start check and is sent unchanged.
            var start = DateTime.MinValue;
            var end = DateTime.MinValue;

            if (IsSelectedRangeDate)
            {
                if (!StartDate.HasValue || !EndDate.HasValue)
                {
                    _messageBoxService.ShowWarning(Resources.MessageSpecifiedDate);
                    return;
                }

                // Start dates in year 1900 or earlier are rejected.
                if (StartDate.Value.Year <= 1900)
                {
                    _messageBoxService.ShowWarning(Resources.MessageStartDateTooEarly);
                    return;
                }

                start = StartDate.Value;

                // Rejecting year 9999 keeps the AddDays(1) below from going past DateTime.MaxValue
                // and throwing when the end date is the last day.
                if (EndDate.Value.Year >= 9999)
                {
                    _messageBoxService.ShowWarning(Resources.MessageEndDateTooLate);
                    return;
                }

                // Turns the end date's midnight into the last microsecond of that day, so the
                // whole end day is included.
                end = EndDate.Value.AddDays(1).AddMicroseconds(-1d);
            }

            // Only a range can fail here. For example, start on day 10 and end on day 9 gives an
            // end of day 9 at 23:59:59.999999, which is before day 10 at 00:00. Equal days pass.
            if (end < start)
            {
                _messageBoxService.ShowWarning(Resources.MessageSpecifiedDate);
                return;
            }

            // Linux journal downloads take no log names, so only Windows needs this check.
            if (IsWindows)
            {
                // Windowsを選択したときはWindowsイベントログ名を1つ以上指定する必要がある
                if (targetWindowsEventLogNames.Length == 0)
                {
                    _messageBoxService.ShowWarning(Resources.MessageEmptyLogName);
                    return;
                }
            }

            // Single throws unless the project holds exactly one ORiN3 object. Its lower-cased
            // name goes into the default file name "systemlog.<name>.<timestamp><extension>".
            var orin3Data = _projectsVault.GetORiN3Objects().GetORiN3s().Single();
            var commonResult = _commonDialogService.ShowSaveFileDialog(Resources.SaveEventLog_Filter, string.Empty, "systemlog." + orin3Data.Name.ToLower() + "." + DateTime.Now.ToString(FileNameFormats.LogFileDateTimeFormat) + Resources.SaveEventLog_Extension);

            // If the user cancels the save dialog, the method returns without showing any message.
            if (!commonResult.Result)
            {
                return;
            }

            // Cultures are added in a fixed order: ja-JP first, then en-US.
            var cultureNames = new List<string>();

            if (IsSelectedJapanese)
            {
                cultureNames.Add("ja-JP");
            }

            if (IsSelectedEnglish)
            {
                cultureNames.Add("en-US");
            }

            if (cultureNames.Count == 0)
            {
                // 1つでもチェックされていない場合はデフォルトのカルチャー名で出力する
                cultureNames.Add(System.Globalization.CultureInfo.CurrentCulture.Name);
            }

            // The target file is resolved before the busy dialog starts, and the delegate then
            // captures it.
            var downloadFile = _fileSystem.FileInfo.New(commonResult.FileName);
            // The delegate runs under the busy dialog's cancellation token. Start and end go
            // through ToUniversalTime, which treats Unspecified-kind values as local time.
            var busyDialogResult = _busyDialogService.Show(async cancellationToken =>
            {
                var orin3 = _projectsVault.GetORiN3Objects().GetORiN3s().Single();
                var system = _loggingServiceFactory.CreateSystemLogService(orin3.Uri, orin3.Certificate);

                if (IsWindows)
                {
                    await system.DownloadWindowsEventLogAsync(downloadFile, targetWindowsEventLogNames, cultureNames, start.ToUniversalTime(), end.ToUniversalTime(), cancellationToken).ConfigureAwait(false);
                }
                else if (IsLinux)
                {
                    // If neither OS flag is set, the delegate finishes without downloading
                    // anything.
                    await system.DownloadLinuxJournalAsync(downloadFile, start.ToUniversalTime(), end.ToUniversalTime(), cancellationToken).ConfigureAwait(false);
                }

            }, false, null);

            // Cancel and Abort are handled explicitly, and every other result is reported as a
            // successful download.
            switch (busyDialogResult.Result)
            {
                case ButtonResult.Cancel:
                    _messageBoxService.Show(Resources.MessageCanceled, MessageBoxButton.OK, MessageBoxImage.Information);
                    break;
                case ButtonResult.Abort:
                    // The busy dialog's exception is read under the type's full name,
                    // "System.Exception".
                    var exception = busyDialogResult.Parameters.GetValue<Exception>(typeof(Exception).ToString());

                    // A logging client exception with the LogNotSupportedOS reason code shows a
                    // warning rather than an error. Every other exception is shown as an error
                    // together with the exception.
                    if (exception is GalvolixLoggingClientException galvolixLoggingClientException && galvolixLoggingClientException.ResultCode == ReasonCodes.LogNotSupportedOS)
                    {
                        _messageBoxService.ShowWarning(Resources.MessageNotSupportedOS);
                    }
                    else
                    {
                        _messageBoxService.ShowError(Resources.Message_FailedDownloadLog, exception);
                    }
                    break;
                default:
                    _messageBoxService.Show(Resources.MessageDownloaded, MessageBoxButton.OK, MessageBoxImage.Information);
                    break;
            }
        }
    }
}
