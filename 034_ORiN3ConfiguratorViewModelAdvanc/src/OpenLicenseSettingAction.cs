using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.ViewModel.AdvancedSetting;
using Design.ORiN3.RemoteEngine.Internal.V1;
using Design.ORiN3.RemoteEngineEx.V1;
using Message.Client.ORiN3.RemoteEngine;
using ORiN3.Configurator.ViewModel.AdvancedSetting.Parameters;
using ORiN3.Configurator.ViewModel.AdvancedSetting.Properties;
using Prism.Services.Dialogs;
using static Galvolix.CommonUtilities.Windows.Wpf.Windows.DialogParametersExtensions;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting
{
	/// <summary>
	/// ライセンス設定ダイアログを開く <see cref="IPasswordAction" /> の実装クラス。<para />
	/// </summary>
	internal class OpenLicenseSettingAction : IPasswordAction
	{
		private readonly IRemoteEngineGetter _remoteEngineGetter;
		private readonly IDialogService _dialogService;
		private readonly IORiN3ConfiguratorBusyDialogService _busyDialogService;
		private readonly IORiN3ConfiguratorMessageBoxService _messageBoxService;

		/// <summary>
		/// 新しいインスタンスを作成する
		/// </summary>
		/// <param name="remoteEngineGetter">取得する <see cref="IRemoteEngineInternal" /> インスタンス</param>
		/// <param name="dialogService">サービス</param>
		/// <param name="busyDialogService">サービス</param>
		/// <param name="messageBoxService">サービス</param>
		public OpenLicenseSettingAction(IRemoteEngineGetter remoteEngineGetter, IDialogService dialogService,
			IORiN3ConfiguratorBusyDialogService busyDialogService, IORiN3ConfiguratorMessageBoxService messageBoxService)
		{
			_remoteEngineGetter = remoteEngineGetter;
			_dialogService = dialogService;
			_busyDialogService = busyDialogService;
			_messageBoxService = messageBoxService;
		}

		/// <summary>
		/// パスワードを指定して操作を行います。
		/// </summary>
		/// <param name="password">パスワード</param>
		public void DoPasswordAction(string password)
		{
			// Filled inside the busy-dialog callback and read once it has closed.
			var licenses = new List<IAuthLicenseInfo>();
			// Stays null if the callback aborts before the key is fetched; in that case the method
			// returns early and never reads it.
			string? identityKey = null;

			var dialogResult = _busyDialogService.Show(
				async cancellationToken =>
				{
					using var remoteEngine = await _remoteEngineGetter.GetAsync(cancellationToken).ConfigureAwait(true);
					await remoteEngine.CheckPasswordAsync(password, true, cancellationToken).ConfigureAwait(true);

					await foreach (var it in remoteEngine.GetLicensesAsync(cancellationToken).ConfigureAwait(true))
					{
						licenses.Add(it);
					}

					// The identity key comes from the extended engine interface, so this cast
					// assumes the returned engine also implements IRemoteEngineEx and throws
					// otherwise, which ends as an abort.
					identityKey = await ((IRemoteEngineEx)remoteEngine).GetIdentityKeyAsync(cancellationToken).ConfigureAwait(true);
				});

			// Password errors get a warning; this must be tested before the general Abort branch,
			// which would otherwise catch them too.
			if (dialogResult.Result == ButtonResult.Abort && dialogResult.Parameters.GetData<Exception>() is RemoteEngineClientException remoteEngineException
				&& (remoteEngineException.ResultCode == ResultCode.AuthArgWrongPassword
					|| remoteEngineException.ResultCode == ResultCode.AuthArgPasswordNotSet))
			{
				_messageBoxService.ShowWarning(Resources.Message_IncorrectPassword);
				return;
			}
			else if (dialogResult.Result == ButtonResult.Abort)
			{
				_messageBoxService.ShowError(Resources.Message_FailedToAccessRemoteEngine, dialogResult.Parameters.GetData<Exception>());
				return;
			}

			// The license dialog receives the list and key as loaded here and does not reload them
			// when it opens.
			var dialogParameters =
				new DialogParameters().AddData(new LicenseSettingDialogParameter(licenses, identityKey));
			_dialogService.ShowDialog("LicenseSettingDialog", dialogParameters, result => { }, "ModalWindow");
		}
	}
}
