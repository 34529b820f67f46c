/*
 * Collects log download options (date range, which log sources, and an optional subset of
 * providers) from bound properties, checks them, asks for a save path, then streams log chunks
 * from a remote engine client into that file behind a busy dialog. OnDialogOpened has to run
 * first, because it fills ProviderRows from the dialog parameters that DownloadLog later filters
 * by IsChecked. The download ends with a message box for cancellation, failure or success, and a
 * partly written file is deleted when streaming throws.
 */
using Galvolix.CommonUtilities.IO.Abstractions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.RemoteEngineEx.V1;
using Message.Client.Galvolix.Logging;
using Microsoft.Extensions.Logging;
using ORiN3.Configurator.ViewModel.RemoteEngineService.Properties;
using ORiN3.Provider.Config;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO.Abstractions;
using System.Linq;
using System.Windows;

namespace ORiN3.Configurator.ViewModel.RemoteEngineService.ViewModels;

/// <summary>
/// RemoteEngineログ保存ダイアログに対応するViewModel
/// </summary>
internal partial class RemoteEngineLogDialogViewModel(
    IFileSystem fileSystem,
    ILogger<RemoteEngineLogDialogViewModel> logger,
    IORiN3ConfiguratorCommonDialogService commonDialogService,
    IORiN3ConfiguratorBusyDialogService busyDialogService,
    IORiN3ConfiguratorMessageBoxService messageBoxService,
    IRemoteEngineGetter remoteEngineGetter,
    IProjectsVault projectsVault) : ObservableObject, IDialogAware
{
    /// <summary>ダイアログパラメータのキー文字列</summary>
    internal static readonly string ParameterKey = "ORiN3ProviderConfigs";

    #region リモートエンジンログ出力範囲フィールド
    /// <summary>特定しない場合のフラグ</summary>
    [ObservableProperty]
    private bool _isSelectedNotSpecifiedDate = true;

    /// <summary>範囲指定した場合のフラグ</summary>
    [ObservableProperty]
    private bool _isSelectedRangeDate = false;

    /// <summary>開始期間</summary>
    [ObservableProperty]
    private DateTime? _startDate = null;

    /// <summary>終了期間</summary>
    [ObservableProperty]
    private DateTime? _endDate = null;
    #endregion

    #region Providerのフィルタ用フィールド
    /// <summary>Provider情報の行データ</summary>
    [ObservableProperty]
    [NotNull]
    private IEnumerable<ProviderRowData>? _providerRows = [];

    public partial class ProviderRowData(string id, string name, string version) : ObservableObject
    {
        /// <summary>UniqueId</summary>
        public string Id { get; } = id;

        /// <summary>プロバイダ名</summary>
        public string Name { get; } = name;

        /// <summary>バージョン名</summary>
        public string Version { get; } = version;

        /// <summary>選択したかどうかのフラグ</summary>
        [ObservableProperty]
        private bool _isChecked = false;
    }
    #endregion

    #region リモートエンジンログの取得対象
    /// <summary>リモートエンジンログを取得対象に含めるかどうか</summary>
    [ObservableProperty]
    private bool _includeRemoteEngineLog = true;

    /// <summary>プロバイダログを取得対象に含めるかどうか</summary>
    [ObservableProperty]
    private bool _includeProviderLog = true;

    /// <summary>プロバイダログを取得対象に含める場合に、特定のプロバイダのログに対してのみリクエストを行いたいかどうか</summary>
    [ObservableProperty]
    private bool _isSpecifyProvider = false;
    #endregion

    /// <summary>ダイアログに表示するタイトル</summary>
    public string Title => Resources.Title_RemoteEngineLogDialog;

    /// <summary>
    /// Subscriptions are discarded by the empty accessors, so this view model never raises a close
    /// request through this event.
    /// </summary>
    public event Action<IDialogResult> RequestClose { add { } remove { } }

    /// <summary>
    /// IDialogAware.OnDialogOpenedの実装
    /// </summary>
    /// <param name="parameters">ダイアログのパラメータ</param>
    public void OnDialogOpened(IDialogParameters parameters)
    {
        var configs = parameters.GetValue<List<ORiN3ProviderConfig>>(ParameterKey);
        var providers = new List<ProviderRowData>();

        foreach (var ai in configs)
        {
            // A provider with no name or version is still listed, shown with empty strings; only a
            // warning is logged.
            if (string.IsNullOrEmpty(ai.ActualProviderName) || string.IsNullOrEmpty(ai.Version))
            {
                logger.LogWarning($"The provider does not have name or version. [{nameof(ai.UniqueId)}={ai.UniqueId}, {nameof(ai.ActualProviderName)}={ai.ActualProviderName}, {nameof(ai.Version)}={ai.Version}]");
            }

            providers.Add(new ProviderRowData(ai.UniqueId, ai.ActualProviderName ?? string.Empty, ai.Version ?? string.Empty));
        }

        // Replacing the whole sequence raises a property change, so the view rebinds to the new
        // rows and any earlier check marks are dropped.
        ProviderRows = providers;
    }

    public bool CanCloseDialog() => true;

    public void OnDialogClosed()
    {

    }

    [RelayCommand]
    private void DownloadLog()
    {
        // Because && binds tighter than ||, this rejects two cases: no source selected, or only
        // provider logs selected with provider filtering on but no row checked. When the remote
        // engine log is included, an empty provider selection is accepted.
        if (!IncludeRemoteEngineLog && !IncludeProviderLog ||
            !IncludeRemoteEngineLog && IncludeProviderLog && IsSpecifyProvider && !ProviderRows.Any(x => x.IsChecked))
        {
            messageBoxService.ShowWarning(Resources.Message_NoSelectedTargetLog);
            return;
        }

        // Without a date range both bounds stay MinValue, which passes the end < start check below
        // and is sent as is.
        var start = DateTime.MinValue;
        var end = DateTime.MinValue;

        if (IsSelectedRangeDate)
        {
            if (StartDate is null || EndDate is null)
            {
                messageBoxService.ShowWarning(Resources.MessageSpecifiedDate);
                return;
            }
            else if (StartDate.Value.Year <= 1900)
            {
                messageBoxService.ShowWarning(Resources.MessageStartDateTooEarly);
                return;
            }
            else
            {
                start = StartDate.Value;
            }

            // Refusing year 9999 keeps the AddDays(1) below from going past DateTime.MaxValue.
            if (EndDate.Value.Year >= 9999)
            {
                messageBoxService.ShowWarning(Resources.MessageEndDateTooLate);
                return;
            }
            else
            {
                // The end is pushed to the last microsecond of its day, so an end at midnight
                // becomes 23:59:59.999999 of that same day and the whole day is included.
                end = EndDate.Value.AddDays(1).AddMicroseconds(-1d);
            }
        }

        // With a range, this catches a start later than the end day, such as a start at noon on
        // the day after the end.
        if (end < start)
        {
            messageBoxService.ShowWarning(Resources.MessageSpecifiedDate);
            return;
        }

        // Single throws unless the project holds exactly one ORiN3 object; its lowercased name and
        // the current local time form the suggested file name.
        var data = projectsVault.GetORiN3Objects().GetORiN3s().Single();
        var dialog = commonDialogService.ShowSaveFileDialog(
            Resources.SaveEventLog_Filter,
            "",
            $"applicationlog.{data.Name.ToLower()}.{DateTime.Now.ToString(FileNameFormats.LogFileDateTimeFormat)}{Resources.SaveEventLog_Extension}");


        // If the user dismisses the save dialog, nothing is downloaded and no message is shown.
        if (!dialog.Result) return;

        var fileInfo = fileSystem.FileInfo.New(dialog.FileName);

        // The busy dialog runs this delegate with its own cancellation token and reports Cancel or
        // Abort, with the thrown exception, through its result.
        var result = busyDialogService.Show(async cancellationToken =>
        {
            try
            {
                // The client and the file stream are disposed when the delegate ends, whether it
                // succeeds or throws.
                using var client = await remoteEngineGetter.GetAsync(cancellationToken).ConfigureAwait(false);
                using var fs = fileInfo.SafeCreate();

                // Local bounds are converted to UTC, and only checked rows are sent as (Id,
                // Version) pairs; when filtering is off an empty list is passed.
                await foreach (var chunk in client.GetLogFilesAsync(
                    start.ToUniversalTime(),
                    end.ToUniversalTime(),
                    IncludeRemoteEngineLog,
                    IncludeProviderLog,
                    IsSpecifyProvider,
                    IsSpecifyProvider ? ProviderRows.Where(x => x.IsChecked).Select(x => new KeyValuePair<string, string>(x.Id, x.Version)) : [],
                    cancellationToken).ConfigureAwait(false))
                {
                    await fs.WriteAsync(chunk, cancellationToken).ConfigureAwait(false);
                }

                // Flushing with the token lets a late cancellation still reach the catch block
                // below.
                await fs.FlushAsync(cancellationToken).ConfigureAwait(false);
            }
            catch
            {
                // Any failure, cancellation included, removes the incomplete file and then
                // rethrows so the busy dialog can report the error.
                if (fileInfo.FileSystem.File.Exists(fileInfo.FullName))
                {
                    await fileInfo.SafeDeleteAsync().ConfigureAwait(false);
                }
                throw;
            }
        });

        switch (result.Result)
        {
            case ButtonResult.Cancel:
                messageBoxService.Show(Resources.MessageCanceled, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            case ButtonResult.Abort:
                {
                    // The busy dialog stores the exception under the full name of the Exception
                    // type.
                    var exception = result.Parameters.GetValue<Exception>(typeof(Exception).ToString());
                    // This single logging-client result code gets the unsupported-OS warning;
                    // every other exception gets the generic error and is logged.
                    if (exception is GalvolixLoggingClientException galvolixLoggingClientException && (int)galvolixLoggingClientException.ResultCode == 0x10000001)
                    {
                        messageBoxService.ShowWarning(Resources.MessageNotSupportedOS);
                        return;
                    }
                    else
                    {
                        messageBoxService.ShowError(Resources.Message_FailedDownloadLog);
                        logger.LogError(exception, Resources.Message_FailedDownloadLog);
                        return;
                    }
                }
        }

        // Any result other than Cancel or Abort is reported as a successful download.
        messageBoxService.Show(Resources.MessageDownloaded, MessageBoxButton.OK, MessageBoxImage.Information);
    }
}
