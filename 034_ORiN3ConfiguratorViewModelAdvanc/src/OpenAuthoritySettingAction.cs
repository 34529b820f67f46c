using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.ViewModel.AdvancedSetting;
using Design.ORiN3.RemoteEngine.Internal.V1;
using Message.Client.ORiN3.RemoteEngine;
using ORiN3.Configurator.ViewModel.AdvancedSetting.Parameters;
using ORiN3.Configurator.ViewModel.AdvancedSetting.Properties;
using ORiN3.Provider.Config;
using Prism.Services.Dialogs;
using static Galvolix.CommonUtilities.Windows.Wpf.Windows.DialogParametersExtensions;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting
{

	/// <summary>
	/// アクセス権限設定ダイアログを開く <see cref="IPasswordAction" /> の実装クラス。<para />
	/// </summary>
	internal class OpenAuthoritySettingAction : IPasswordAction
	{
		private readonly IRemoteEngineGetter _remoteEngineGetter;
		private readonly IAvailableProvidersStore _availableProvidersStore;
		private readonly IDialogService _dialogService;
		private readonly IORiN3ConfiguratorBusyDialogService _busyDialogService;
		private readonly IORiN3ConfiguratorMessageBoxService _messageBoxService;

		/// <summary>
		/// 新しいインスタンスを作成する
		/// </summary>
		/// <param name="remoteEngineGetter">取得する <see cref="IRemoteEngineInternal" /> インスタンス</param>
		/// <param name="availableProvidersStore">取得する <see cref="IAvailableProvidersStore" /> インスタンス</param>
		/// <param name="dialogService">サービス</param>
		/// <param name="busyDialogService">サービス</param>
		/// <param name="messageBoxService">サービス</param>
		public OpenAuthoritySettingAction(
			IRemoteEngineGetter remoteEngineGetter,
			IAvailableProvidersStore availableProvidersStore,
			IDialogService dialogService,
			IORiN3ConfiguratorBusyDialogService busyDialogService,
			IORiN3ConfiguratorMessageBoxService messageBoxService)
		{
			_remoteEngineGetter = remoteEngineGetter;
			_availableProvidersStore = availableProvidersStore;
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

			// These lists are filled inside the busy-dialog callback and read after it returns, so
			// they must be created here rather than inside the lambda.
			var providerConfigs = new List<ORiN3ProviderConfig>();
			var authResources = new List<IAuthResource>(); // 認可リソース
			var authAuthorities = new List<IGetAuthoritiesResult>(); // 権限

			var result = _busyDialogService.Show(
				async cancellationToken =>
				{
					// ConfigureAwait(true) keeps the continuations on the UI context, so the lists
					// are appended from the same thread that later reads them.
					using var remoteEngine = await _remoteEngineGetter.GetAsync(cancellationToken).ConfigureAwait(true);
					// The password is checked before any data is fetched, so a wrong password
					// aborts the busy dialog and nothing partial is passed on.
					await remoteEngine.CheckPasswordAsync(password, true, cancellationToken).ConfigureAwait(true);

					await foreach (var res in remoteEngine.GetAuthorityResourcesAsync(cancellationToken).ConfigureAwait(true))
					{
						authResources.Add(res);
					}
					await foreach (var res2 in remoteEngine.GetAuthoritiesAsync(cancellationToken).ConfigureAwait(true))
					{
						authAuthorities.Add(res2);
					}

					// Provider configs come from the local cache of available providers, not from
					// the remote engine.
					var datas = await _availableProvidersStore.GetCacheAsync(cancellationToken).ConfigureAwait(true);
					providerConfigs.AddRange(datas.Select(it => it.ProviderConfig));
				});

			// A wrong or unset password is reported as a warning rather than a connection failure;
			// the check must come before the generic Abort branch below.
			if (result.Result == ButtonResult.Abort && result.Parameters.GetData<Exception>() is RemoteEngineClientException remoteEngineException
									&& (remoteEngineException.ResultCode == ResultCode.AuthArgWrongPassword
										|| remoteEngineException.ResultCode == ResultCode.AuthArgPasswordNotSet))
			{
				_messageBoxService.ShowWarning(Resources.Message_IncorrectPassword);
				return;
			}
			// Any other abort, including a failure to reach the remote engine, ends here with the
			// exception shown.
			if (result.Result == ButtonResult.Abort)
			{
				_messageBoxService.ShowError(Resources.Message_FailedToAccessRemoteEngine, result.Parameters.GetData<Exception>());
				return;
			}

			// The password is handed on to the settings dialog so later remote calls can be made
			// without asking again.
			var dialogParameters = new DialogParameters().AddData(new AuthoritySettingDialogParameter(authAuthorities, authResources, providerConfigs, password));
			_dialogService.ShowDialog("AuthoritySettingDialog", dialogParameters, result => { }, "ModalWindow");
		}
	}
}
