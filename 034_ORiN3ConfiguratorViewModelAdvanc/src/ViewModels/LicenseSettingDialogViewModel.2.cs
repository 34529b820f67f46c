/*
 * Backs the license settings dialog, which lists the licenses held by a remote engine and lets the
 * user activate, deactivate or delete them. OnDialogOpened fills the identity key and the license
 * list from the dialog parameter, and fills Host and Port from the remote engine getter. Activate,
 * Deactivate and DeleteLicense each run one remote call inside the busy dialog and report the
 * outcome in a message box. On success they call UpdateLicenseInfo, which fetches the licenses
 * again and rebuilds the shared Licenses collection while keeping the selection where it can.
 * Command availability follows ActivationKey and SelectedLicense through the
 * NotifyCanExecuteChangedFor attributes on their backing fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.RemoteEngine.Internal.V1;
using Design.ORiN3.RemoteEngineEx.V1;
using ORiN3.Configurator.ViewModel.AdvancedSetting.Parameters;
using ORiN3.Configurator.ViewModel.AdvancedSetting.Properties;
using Prism.Services.Dialogs;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.ViewModels
{
    /// <summary>
    /// ライセンス設定ダイアログのビューモデルクラスです。
    /// </summary>
    internal partial class LicenseSettingDialogViewModel : ObservableObject, IDialogAware
    {
        /// <summary>
        /// コンフィギュレータ全体のビジーダイアログ用サービスです。
        /// </summary>
        private readonly IORiN3ConfiguratorBusyDialogService busyDialogService;

        /// <summary>
        /// リモートエンジンオブジェクト取得用。
        /// </summary>
        private readonly IRemoteEngineGetter remoteEngineGetter;

        /// <summary>
        /// コンフィギュレータ全体のメッセージボックス用サービスです。
        /// </summary>
        private readonly IORiN3ConfiguratorMessageBoxService messageBoxService;

        /// <summary>
        /// アプリ設定値。
        /// </summary>
        private readonly IAppOptionVault appOption;

        /// <summary>
        /// クリップボードヘルパー。
        /// </summary>
        private readonly IClipboardHelper clipboardHelper;

        /// <summary>
        /// フィールド変数は<inheritdoc cref="IdentityKey" path="/summary"/>
        /// </summary>
        [ObservableProperty] private string _identityKey;

        /// <summary>
        /// フィールド変数は<inheritdoc cref="ActivationKey" path="/summary"/>
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(ActivateCommand))]
        private string _activationKey;

        /// <summary>
        /// フィールド変数は<inheritdoc cref="CopyResult" path="/summary"/>
        /// </summary>
        [ObservableProperty] private string _copyResult;

        /// <summary>
        /// フィールド変数は<inheritdoc cref="Host" path="/summary"/>
        /// </summary>
        [ObservableProperty] private string _host;

        /// <summary>
        /// フィールド変数は<inheritdoc cref="Port" path="/summary"/>
        /// </summary>
        [ObservableProperty] private int _port;

        /// <summary>
        /// フィールド変数は<inheritdoc cref="SelectedLicense" path="/summary"/>
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(DeactivateCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteLicenseCommand))]
        [NotifyCanExecuteChangedFor(nameof(CopyDeactivationKeyCommand))]
        private LicenseDataViewModel? _selectedLicense;

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseSettingDialogViewModel"/> class.
        /// </summary>
        /// <param name="busyDialogService">ビジーダイアログ表示用サービス。</param>
        /// <param name="remoteEngineGetter">リモートエンジンオブジェクト取得用。</param>
        /// <param name="messageBoxService">メッセージ表示用サービス。</param>
        /// <param name="appOption">アプリ設定値。</param>
        /// <param name="clipboardHelper">クリップボードヘルパー。</param>
        public LicenseSettingDialogViewModel(IORiN3ConfiguratorBusyDialogService busyDialogService, IRemoteEngineGetter remoteEngineGetter, IORiN3ConfiguratorMessageBoxService messageBoxService, IAppOptionVault appOption, IClipboardHelper clipboardHelper)
        {
            // Services are only stored here; no remote call is made until the dialog opens or a
            // command runs.
            this.busyDialogService = busyDialogService;
            this.remoteEngineGetter = remoteEngineGetter;
            this.messageBoxService = messageBoxService;
            this.appOption = appOption;
            // The backing fields are written directly rather than through the generated
            // properties, so the non-nullable strings start non-null without raising change
            // notifications.
            this._identityKey = string.Empty;
            this._activationKey = string.Empty;
            // CopyResult starts as the success tooltip text, so the tooltip shows that text even
            // before any copy has happened.
            this._copyResult = Resources.ToolTipContent_CopySucceeded;
            this._host = string.Empty;
            this.clipboardHelper = clipboardHelper;

            // The collection is created once and never replaced; UpdateLicenseInfo clears and
            // refills this same instance, so bindings to Licenses stay attached.
            this.Licenses = new ObservableCollection<LicenseDataViewModel>();
            // An empty handler is attached so Close can raise RequestClose without a null check,
            // whether or not the dialog host has subscribed yet.
            this.RequestClose = c => { };
        }

        /// <inheritdoc/>
        public string Title => Resources.Title_LicenseSetting;

        /// <summary>
        /// ライセンスリストを取得します。
        /// </summary>
        public ObservableCollection<LicenseDataViewModel> Licenses { get; }

        /// <inheritdoc/>
        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// ライセンスアクティベート時の実行可否を返します。
        /// </summary>
        /// <returns><see cref="ActivationKey"/>が空白でない場合は<see langword="true"/>を、そうでない場合は<see langword="false"/>を返します。</returns>
        private bool CanActivate() => !string.IsNullOrWhiteSpace(this.ActivationKey);

        /// <summary>
        /// ライセンス非アクティベート時の実行可否を返します。
        /// </summary>
        /// <returns><see cref="SelectedLicense"/>が<see langword="null"/>ではなく、かつ<see cref="SelectedLicense"/>がアクティベート済みかつ非アクティベート可能な場合は<see langword="true"/>を、
        /// そうでない場合は<see langword="false"/>を返します。</returns>
        private bool CanDeactivate() => this.SelectedLicense?.IsActivated == true && this.SelectedLicense.IsDeactivatable;

        /// <summary>
        /// ライセンス削除時の実行可否を返します。
        /// </summary>
        /// <returns><see cref="SelectedLicense"/>が<see langword="null"/>ではなく、かつ<see cref="SelectedLicense"/>が未アクティベートの場合は<see langword="true"/>を、
        /// そうでない場合は<see langword="false"/>を返します。</returns>
        private bool CanDeleteLicense() => this.SelectedLicense?.IsActivated == false;

        /// <summary>
        /// ライセンス非アクティベートキーコピー時の実行可否を返します。
        /// </summary>
        /// <returns><see cref="SelectedLicense"/>が<see langword="null"/>でなく、かつ非アクティベートキーが存在する場合は<see langword="true"/>を、
        /// そうでない場合は<see langword="false"/>を返します。</returns>
        private bool CanCopyDeactivationKey() => !string.IsNullOrEmpty(this.SelectedLicense?.DeactivationKey);

        /// <inheritdoc/>
        public bool CanCloseDialog() => true;

        /// <inheritdoc/>
        public void OnDialogClosed() { }

        /// <inheritdoc/>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            // GetData returns the typed payload placed in the dialog parameters by the caller, and
            // it supplies both the identity key and the initial license list.
            var parameter = parameters.GetData<LicenseSettingDialogParameter>();

            this.IdentityKey = parameter.IdentityKey;
            // Host and Port are copied from the same getter that the commands later use to
            // connect, so they show which engine the actions will target.
            this.Host = this.remoteEngineGetter.Host;
            this.Port = this.remoteEngineGetter.Port;

            // Each license becomes a view model, and the list is then sorted by display name. A
            // perpetual license shows "-". Otherwise the expiration string is parsed with the
            // current culture and then shown in UTC or local time, following the app option. For
            // example, "2030-01-01T00:00:00+09:00" in UTC mode becomes 2029-12-31 15:00 UTC before
            // it is formatted. Targets ["A", "B"] become "A, B". UpdateLicenseInfo repeats this
            // mapping, so the two must be changed together.
            this.Licenses.AddRange(parameter.Licenses.Select(license => new LicenseDataViewModel
            {
                LicenseId = license.LicenseId,
                DisplayName = DisplayNameUtil.GetDisplayName(license.DisplayName),
                ExpirationDatetime = license.IsPerpetual ? "-" :
                 (this.appOption.CurrentDateTimeKind == AppDateTimeKind.UTC ?
                 DateTimeOffset.Parse(license.ExpirationDatetime, null).ToUniversalTime() : DateTimeOffset.Parse(license.ExpirationDatetime, null).ToLocalTime()).ToString(DisplayFormats.DateTimeFormat),
                IsActivated = license.IsActivated,
                DeactivationKey = license.DeactivationKey,
                IsDeactivatable = license.IsDeactivatable,
                Targets = string.Join(", ", license.Targets),
            }).OrderBy(x => x.DisplayName));

            // Selects the first license, or null when the list is empty; setting the property
            // re-evaluates the Deactivate, Delete and Copy commands.
            this.SelectedLicense = this.Licenses.FirstOrDefault();
        }

        /// <summary>
        /// ライセンスアクティベート処理を行います。
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanActivate))]
        [SuppressMessage("Style", "IDE0051:Remove unused private members")]
        private void Activate()
        {
            // Show runs the delegate with a cancellation token and returns a dialog result. This
            // method treats Abort as failure, with the exception in the result parameters, and OK
            // as success; any other result is ignored. A null engine from the getter is turned
            // into an exception inside the delegate. The using statement disposes the engine once
            // the call ends.
            var result = this.busyDialogService.Show(async (cancellationToken) =>
            {
                using IRemoteEngineInternal remoteEngine = (await this.remoteEngineGetter.GetAsync(cancellationToken).ConfigureAwait(false)) ?? throw new InvalidOperationException(Resources.Message_FailedToAccessRemoteEngine);
                // Leading and trailing whitespace, such as from a pasted key, is trimmed;
                // CanActivate has already rejected keys that are empty or only whitespace.
                await remoteEngine.ActivateLicenseAsync(this.ActivationKey.Trim(), cancellationToken).ConfigureAwait(true);
            });

            if (result.Result == ButtonResult.Abort)
            {
                // The exception stored by the busy dialog is passed to the error box, so the user
                // sees why the activation failed.
                var error = result.Parameters.GetData<Exception>();
                this.messageBoxService.ShowError(Resources.Message_ActivationFailed, error);
            }
            else if (result.Result == ButtonResult.OK)
            {
                this.messageBoxService.ShowInformation(Resources.Message_Activated);

                // Clearing the key disables ActivateCommand through its NotifyCanExecuteChangedFor
                // attribute, and this happens before the refresh.
                this.ActivationKey = string.Empty;
                // The list is fetched again so the newly activated license and its state appear.
                this.UpdateLicenseInfo();
            }
        }

        /// <summary>
        /// ライセンス非アクティベート処理を行います。
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanDeactivate))]
        [SuppressMessage("Style", "IDE0051:Remove unused private members")]
        private void Deactivate()
        {
            // This guards direct execution of the command; CanDeactivate already requires a
            // selected, activated and deactivatable license.
            if (this.SelectedLicense is null)
            {
                return;
            }

            var result = this.busyDialogService.Show(async (cancellationToken) =>
            {
                using IRemoteEngineInternal remoteEngine = (await this.remoteEngineGetter.GetAsync(cancellationToken).ConfigureAwait(false)) ?? throw new InvalidOperationException(Resources.Message_FailedToAccessRemoteEngine);
                // SelectedLicense is read when the delegate runs, not captured beforehand, so its
                // LicenseId is taken from whatever is selected at that moment.
                await remoteEngine.DeactivateLicenseAsync(this.SelectedLicense.LicenseId, cancellationToken).ConfigureAwait(true);
            });

            if (result.Result == ButtonResult.Abort)
            {
                var error = result.Parameters.GetData<Exception>();
                this.messageBoxService.ShowError(Resources.Message_DeactivationFailed, error);
            }
            else if (result.Result == ButtonResult.OK)
            {
                this.messageBoxService.ShowInformation(Resources.Message_Deactivated);

                // Refreshing brings in the license's new state, which can change which commands
                // are enabled for it.
                this.UpdateLicenseInfo();
            }
        }

        /// <summary>
        /// ライセンス削除処理を行います。
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanDeleteLicense))]
        [SuppressMessage("Style", "IDE0051:Remove unused private members")]
        private void DeleteLicense()
        {
            // Same guard as in Deactivate; CanDeleteLicense allows only a selected license that is
            // not activated.
            if (this.SelectedLicense is null)
            {
                return;
            }

            var result = this.busyDialogService.Show(async (cancellationToken) =>
            {
                using IRemoteEngineInternal remoteEngine = (await this.remoteEngineGetter.GetAsync(cancellationToken).ConfigureAwait(false)) ?? throw new InvalidOperationException(Resources.Message_FailedToAccessRemoteEngine);
                // The license is removed by LicenseId on the engine; the local list is not changed
                // until UpdateLicenseInfo rebuilds it.
                await remoteEngine.DeleteLicenseAsync(this.SelectedLicense.LicenseId, cancellationToken).ConfigureAwait(true);
            });

            if (result.Result == ButtonResult.Abort)
            {
                var error = result.Parameters.GetData<Exception>();
                this.messageBoxService.ShowError(Resources.Message_DeactivationFailed, error);
            }
            else if (result.Result == ButtonResult.OK)
            {
                this.messageBoxService.ShowInformation(Resources.Message_LicenseDeleted);

                // After the rebuild the deleted id is no longer found, so the selection falls back
                // to the first remaining license.
                this.UpdateLicenseInfo();
            }
        }

        /// <summary>
        /// ライセンス非アクティベートキー取得処理を行います。
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanCopyDeactivationKey))]
        [SuppressMessage("Style", "IDE0051:Remove unused private members")]
        private void CopyDeactivationKey()
        {
            // The null fallback only matters if the command runs without its CanExecute check,
            // which requires a non-empty deactivation key.
            this.CopyToClipboard(this.SelectedLicense?.DeactivationKey ?? string.Empty);
        }

        /// <summary>
        /// ライセンスキーのクリップボードコピー処理を行います。
        /// </summary>
        [RelayCommand]
        [SuppressMessage("Style", "IDE0051:Remove unused private members")]
        private void CopyIdentityKey()
        {
            // This command has no CanExecute condition, so it copies whatever IdentityKey holds,
            // an empty string if the dialog has not been opened.
            this.CopyToClipboard(this.IdentityKey);
        }

        /// <summary>
        /// ダイアログを閉じます。
        /// </summary>
        [RelayCommand]
        [SuppressMessage("Style", "IDE0051:Remove unused private members")]
        private void Close()
        {
            // The dialog closes with Cancel, and it carries no data back to the caller.
            this.RequestClose(new DialogResult(ButtonResult.Cancel));
        }

        /// <summary>
        /// 文字列をクリップボードにコピーして<see cref="CopyResult"/>に結果を格納します。
        /// </summary>
        /// <param name="target">コピー対象文字列。</param>
        private void CopyToClipboard(string target)
        {
            // Only a successful copy writes CopyResult; if the copy does not succeed, the previous
            // text stays.
            if (this.TryCopyToClipboard(target))
            {
                this.CopyResult = Resources.ToolTipContent_CopySucceeded;
            }
        }

        /// <summary>
        /// 文字列のクリップボードコピーを試みます。
        /// </summary>
        /// <param name="target">コピー対象文字列。</param>
        /// <returns>クリップボードコピーが成功した場合<see langword="true"/>、そうでない場合は<see langword="false"/>を返します。</returns>
        private bool TryCopyToClipboard(string target)
        {
            // The helper's boolean result is all that decides success; no exception handling is
            // done here.
            return this.clipboardHelper.SetText(target);
        }

        /// <summary>
        /// ライセンス情報を最新に更新します。
        /// </summary>
        private void UpdateLicenseInfo()
        {
            // The id is taken before the list is cleared, so the matching new view model can be
            // selected again after the rebuild.
            var selectedLicenseId = this.SelectedLicense?.LicenseId;
            // Results are gathered inside the delegate and applied to Licenses only after Show
            // returns, so the bound collection changes in one place.
            var licenses = new List<IAuthLicenseInfo>();
            string? identityKey = null;

            var result = this.busyDialogService.Show(async (cancellationToken) =>
            {
                using IRemoteEngineInternal remoteEngine = await this.remoteEngineGetter.GetAsync(cancellationToken).ConfigureAwait(true);
                // The engine streams licenses as an async sequence, and each one is buffered until
                // the enumeration completes.
                await foreach (var l in remoteEngine.GetLicensesAsync(cancellationToken).ConfigureAwait(true))
                {
                    licenses.Add(l);
                }

                // The engine object must also implement IRemoteEngineEx, or else the cast throws
                // inside the delegate.
                var i = await ((IRemoteEngineEx)remoteEngine).GetIdentityKeyAsync(cancellationToken).ConfigureAwait(true);
                identityKey = i;
            });

            if (result.Result == ButtonResult.Abort)
            {
                var error = result.Parameters.GetData<Exception>();
                // A failed refresh leaves the existing list and selection unchanged.
                this.messageBoxService.ShowError(Resources.Message_FailedToAccessRemoteEngine, error);
            }
            else
            {
                // Clearing first means the rebuilt list holds only what the engine returned, with
                // no stale entries.
                this.Licenses.Clear();
                this.Licenses.AddRange(licenses.Select(license => new LicenseDataViewModel
                {
                    LicenseId = license.LicenseId,
                    DisplayName = DisplayNameUtil.GetDisplayName(license.DisplayName),
                    ExpirationDatetime = license.IsPerpetual ? "-" :
                     (this.appOption.CurrentDateTimeKind == AppDateTimeKind.UTC ?
                     DateTimeOffset.Parse(license.ExpirationDatetime, null).ToUniversalTime() : DateTimeOffset.Parse(license.ExpirationDatetime, null).ToLocalTime()).ToString(DisplayFormats.DateTimeFormat),
                    IsActivated = license.IsActivated,
                    DeactivationKey = license.DeactivationKey,
                    IsDeactivatable = license.IsDeactivatable,
                    Targets = string.Join(", ", license.Targets),
                }).OrderBy(x => x.DisplayName));

                // The selection is matched by id because the view model instances are all new. For
                // example, if "L2" was selected before a deactivation, the new "L2" entry is
                // selected afterwards.
                if (selectedLicenseId is not null)
                {
                    this.SelectedLicense = this.Licenses.FirstOrDefault(x => x.LicenseId == selectedLicenseId);
                }

                // If there was no selection, or the old id is gone, the first license is selected,
                // or null if the engine returned none.
                if (this.SelectedLicense is null)
                {
                    this.SelectedLicense = this.Licenses.FirstOrDefault();
                }
            }
        }
    }
}
