/*
 * Shows the licenses handed in through LicenseSettingDialogParameter. It lets the user activate a
 * new license by key and deactivate or delete the selected one on the remote engine. Each remote
 * call runs inside the busy dialog, and afterwards the local LicenseInfos list is patched to match
 * instead of being reloaded. The selected license drives the detail text properties and whether
 * the deactivate and delete commands can run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.RemoteEngine.Internal.V1;
using ORiN3.Configurator.ViewModel.AdvancedSetting.Parameters;
using ORiN3.Configurator.ViewModel.AdvancedSetting.Properties;
using Prism.Services.Dialogs;
using static Galvolix.CommonUtilities.Windows.Wpf.Windows.DialogParametersExtensions;
using Design.ORiN3.RemoteEngineEx.V1;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.ViewModels
{
	internal partial class LicenseSettingDialogViewModel : ObservableObject, IDialogAware
	{
		#region プロパティ
		/// <summary>
		/// ライセンス情報
		/// </summary>
		[ObservableProperty]
		private ObservableCollection<AuthLicenseInfoData> _licenseInfos = [];

		/// <summary>
		/// ライセンス情報ホスト名
		/// </summary>
		private string _licenseInfoHost = string.Empty;
		/// <summary>
		/// ライセンス情報ホスト名
		/// </summary>
		public string LicenseInfoHost
		{
			get => _licenseInfoHost;
			set => SetProperty(ref _licenseInfoHost, value);
		}

		/// <summary>
		/// ライセンス情報ポート番号
		/// </summary>
		private string _licenseInfoPort = string.Empty;
		/// <summary>
		/// ライセンス情報ポート番号
		/// </summary>
		public string LicenseInfoPort
		{
			get => _licenseInfoPort;
			set => SetProperty(ref _licenseInfoPort, value);
		}

		/// <summary>
		/// ユニーク ID
		/// </summary>
		private string _identityKey = string.Empty;
		/// <summary>
		/// ユニーク ID
		/// </summary>
		public string IdentityKey
		{
			get => _identityKey;
			set => SetProperty(ref _identityKey, value);
		}

		/// <summary>
		/// アクティベーションキー
		/// </summary>
		private string _licenseActivationKey = string.Empty;
		/// <summary>
		/// アクティベーションキー
		/// </summary>
		public string LicenseActivationKey
		{
			get => _licenseActivationKey;
			set => SetProperty(ref _licenseActivationKey, value);
		}

		/// <summary>
		/// ライセンス対象
		/// </summary>
		private string _licenseTarget = null!;
		/// <summary>
		/// ライセンス対象
		/// </summary>
		public string LicenseTarget
		{
			get => _licenseTarget;
			set => SetProperty(ref _licenseTarget, value);
		}

		/// <summary>
		/// アクティベート状態
		/// </summary>
		private string _activationStatus = null!;
		/// <summary>
		/// アクティベート状態
		/// </summary>
		public string ActivationStatus
		{
			get => _activationStatus;
			set => SetProperty(ref _activationStatus, value);
		}


		/// <summary>
		/// ライセンス有効期限
		/// </summary>
		private string _licenseExpirationDateTime = null!;
		/// <summary>
		/// ライセンス有効期限
		/// </summary>
		public string LicenseExpirationDateTime
		{
			get => _licenseExpirationDateTime;
			set => SetProperty(ref _licenseExpirationDateTime, value);
		}

		/// <summary>
		/// ライセンスID
		/// </summary>
		private string _licenseId = null!;
		/// <summary>
		/// ライセンスID
		/// </summary>
		public string LicenseId
		{
			get => _licenseId;
			set => SetProperty(ref _licenseId, value);
		}

		/// <summary>
		/// ライセンス名
		/// </summary>
		private string _licenseName = null!;
		/// <summary>
		/// ライセンス名
		/// </summary>
		public string LicenseName
		{
			get => _licenseName;
			set => SetProperty(ref _licenseName, value);
		}

		private AuthLicenseInfoData? _selectedLicenseInfo;
		/// <summary>
		/// 選択されたライセンス情報
		/// </summary>
		public AuthLicenseInfoData? SelectedLicenseInfo
		{
			get => _selectedLicenseInfo;
			set
			{
				// Returning early for the same object skips rewriting the detail fields and
				// re-evaluating the commands.
				if (_selectedLicenseInfo == value)
				{
					return;
				}
				SetProperty(ref _selectedLicenseInfo, value);
				// With no selection, every detail field becomes an empty string rather than null.
				if (value is null)
				{
					LicenseId = string.Empty;
					LicenseName = string.Empty;
					LicenseExpirationDateTime = string.Empty;
					ActivationStatus = string.Empty;
					LicenseTarget = string.Empty;
				}
				else
				{
					// Values that are not already strings are shown through ToString.
					LicenseId = value.LicenseId.ToString();
					LicenseName = value.LicenseName;
					LicenseExpirationDateTime = value.LicenseExpirationDateTime.ToString();
					ActivationStatus = value.ActivationStatus.ToString();
					LicenseTarget = value.LicenseTarget.ToString();
				}
				// ライセンス一覧内であれば、コマンドが実行できるようにする。
				DeactivateLicenseCommand.NotifyCanExecuteChanged();
				DeleteLicenseCommand.NotifyCanExecuteChanged();
			}
		}
		#endregion

		#region コマンド
		/// <summary>
		/// ライセンスアクティベーション ボタン コマンド
		/// </summary>
		[RelayCommand]
		private void ActivateLicense()
		{
			// Set inside the busy-dialog work and read after Show returns. It stays null if no
			// license read back matches the key.
			AuthLicenseInfoData? data = null;
			_busyDialogService.Show(
				  async ct =>
				  {
					  using IRemoteEngineInternal remoteEngineInternal = await _remoteEngineGetter.GetAsync(ct).ConfigureAwait(true);
					  // This token is never cancelled, so the license enumeration below ignores
					  // ct; only GetAsync and the activation call use ct.
					  var boot = new CancellationToken(false);
					  await remoteEngineInternal.ActivateLicenseAsync(LicenseActivationKey, ct);
					  var ass = new List<IAuthLicenseInfo>();
					  // All licenses are read back after activation so the new one can be found
					  // with its current status.
					  await foreach (var license in remoteEngineInternal.GetLicensesAsync(boot).ConfigureAwait(true))
					  {
						  ass.Add(license);
					  }
					  // The activation key is parsed as a GUID and compared with each license ID,
					  // so only a license whose ID equals the key is picked. FirstOrDefault gives
					  // null when none does, and Guid.Parse throws FormatException for key text
					  // that is not a GUID.
					  data = ass.Select(x => new AuthLicenseInfoData
						  (
						  x.LicenseName,
						  x.LicenseTarget,
						  x.LicenseExpirationDateTime,
						  LicenseAdaptor.LicenseActivationStatusConvertText(x.ActivationStatus),
						  x.LicenseId
						  )).FirstOrDefault(x => x.LicenseId == Guid.Parse(LicenseActivationKey));
				  }
			  );

			// Example: a key for a license already listed finds data but adds nothing and leaves
			// the selection unchanged. A new ID is appended and selected, which also fills the
			// detail fields.
			if (data is not null &&
				!LicenseInfos.Any(x => x.LicenseId == data.LicenseId))
			{
				// ライセンス情報の更新処理
				LicenseInfos.Add(data);
				SelectedLicenseInfo = data;
			}

		}
		/// <summary>
		/// 選択されたライセンス情報をアクティベーションを解除する操作ができるかどうか
		/// </summary>
		/// <returns></returns>
		private bool CanDeactivateLicense() => SelectedLicenseInfo is not null;
		/// <summary>
		/// ライセンスアクティベーション解除ボタンコマンド
		/// </summary>
		[RelayCommand(CanExecute = nameof(CanDeactivateLicense))]
		private void DeactivateLicense()
		{
			MessageBoxResult result =
					_messageBoxService.ShowQuestion(Resources.Message_Question_DeactivateLicense);

			// Only an explicit No stops here; any other answer goes on.
			if (result == MessageBoxResult.No)
			{
				return;
			}
			// Checked again even though CanExecute requires a selection; with none, nothing is
			// sent.
			if (SelectedLicenseInfo is null)
			{
				return;
			}

			// The Id is copied before the async work, so the call targets the license that was
			// selected when the user confirmed.
			var id = SelectedLicenseInfo.LicenseId;
			_busyDialogService.Show(
				async ct =>
				{
					using IRemoteEngineInternal remoteEngineInternal = await _remoteEngineGetter.GetAsync(ct);
					await remoteEngineInternal.DeactivateLicenseAsync(id, ct);
				}
			);
			// ライセンス情報　ライセンスアクティベーション状態を更新
			var overWrite =
			  LicenseInfos.First(x => x.LicenseId == SelectedLicenseInfo.LicenseId);

			// The entry is found by Id, then removed and reinserted at the same index, so the
			// collection raises change notifications and the row redraws with its new status.
			var index = LicenseInfos.IndexOf(overWrite);

			// The status text is changed on the selected object, which is the instance reinserted
			// below.
			SelectedLicenseInfo.ActivationStatus = LicenseAdaptor.LicenseActivationStatusConvertText(AuthenticationLicenseActivationStatus.Deactivated);
			LicenseInfos.Remove(overWrite);
			LicenseInfos.Insert(index, SelectedLicenseInfo);

		}

		/// <summary>
		/// 選択されたライセンス情報のアクティベーションを削除する操作ができるかどうか
		/// </summary>
		/// <returns></returns>
		private bool CanDeleteLicense() => SelectedLicenseInfo is not null;
		/// <summary>
		/// ライセンスアクティベーション削除ボタンコマンド
		/// </summary>
		[RelayCommand(CanExecute = nameof(CanDeleteLicense))]
		private void DeleteLicense()
		{
			var result =
					_messageBoxService.ShowQuestion(Resources.Message_Question_DeleteLicense);

			if (result == MessageBoxResult.No)
			{
				return;
			}
			// Checked again after the question; with no selection, nothing is deleted.
			if (SelectedLicenseInfo is null)
			{
				return;
			}

			var id = SelectedLicenseInfo.LicenseId;
			// Deletion is sent to the engine by Id; the local list is updated only after Show
			// returns.
			_busyDialogService.Show(
				async ct =>
				{
					using IRemoteEngineInternal remoteEngineInternal = await _remoteEngineGetter.GetAsync(ct);
					await remoteEngineInternal.RemoveLicenseAsync(id, ct);
				}
			);
			// ライセンス情報　ライセンスを削除
			LicenseId = string.Empty;
			LicenseName = string.Empty;
			LicenseExpirationDateTime = string.Empty;
			ActivationStatus = string.Empty;
			LicenseTarget = string.Empty;
			// The license is removed locally without reloading. Setting the selection to null then
			// also disables the deactivate and delete commands.
			LicenseInfos.Remove(SelectedLicenseInfo);
			SelectedLicenseInfo = null;

		}

		/// <summary>
		/// ダイアログ終了ボタン相当のコマンド
		/// </summary>
		[RelayCommand]
		private void CloseDialog()
		{
			// Closing reports OK and carries no data back.
			DataDialogResult dialogResult = new(ButtonResult.OK);
			RequestClose?.Invoke(dialogResult);
		}
		#endregion

		#region IDialogAware
		/// <summary>
		/// ダイアログクローズ要求
		/// </summary>
		public event Action<IDialogResult>? RequestClose;

		/// <summary>
		/// ライセンス設定ダイアログのタイトル
		/// </summary>
		public string Title => Resources.Title_LicenseSettingDialog;

		/// <summary>
		/// ダイアログを閉じることができるかどうか
		/// </summary>
		/// <returns></returns>
		public bool CanCloseDialog() => true;

		/// <summary>
		/// ライセンス設定ダイアログが閉じられた直後に行う処理
		/// </summary>
		public void OnDialogClosed()
		{

		}

		/// <summary>
		/// ライセンス設定ダイアログが開かれた直後に行う処理
		/// </summary>
		/// <param name="paramData">Parameter</param>
		/// <exception cref="ArgumentNullException"></exception>
		public void OnDialogOpened(IDialogParameters paramData)
		{
			if (paramData is null)
				throw new ArgumentNullException(nameof(paramData));

			// The licenses and identity key come only from this parameter; nothing is queried from
			// the engine on open.
			paramData.TryGetValue(out LicenseSettingDialogParameter param);

			// Each activation status becomes display text through LicenseAdaptor, the same mapping
			// that activation uses.
			LicenseInfos = new ObservableCollection<AuthLicenseInfoData>(
				param.Licenses.Select(x => new AuthLicenseInfoData
				(
					x.LicenseName,
					x.LicenseTarget,
					x.LicenseExpirationDateTime,
					LicenseAdaptor.LicenseActivationStatusConvertText(x.ActivationStatus),
					x.LicenseId
				)));

			// A null identity key is shown as an empty string.
			IdentityKey = param.IdentityKey ?? string.Empty;
		}
		#endregion
	}
}
