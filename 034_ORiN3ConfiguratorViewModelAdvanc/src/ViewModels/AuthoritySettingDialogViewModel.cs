/*
 * Lists the remote engine's access-control policies and authentication entries, and lets the user
 * add, edit, copy or remove policies. Opening the dialog loads both lists through
 * UpdateAuthorityInfos and registers for copy and edit messages, each of which opens the edit
 * dialog. Closing resets the shared policy-editor assist and drops those registrations. Every
 * remote call runs inside the busy dialog, and failures are stored in a local exception that is
 * reported after Show returns. The administrator password in _password is passed to the edit
 * dialog and to the remote removal call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.RemoteEngine.Internal.V1;
using Message.Client.ORiN3.RemoteEngine;
using ORiN3.Configurator.ViewModel.AdvancedSetting.Parameters;
using ORiN3.Configurator.ViewModel.AdvancedSetting.PolicyCreateSupports;
using ORiN3.Configurator.ViewModel.AdvancedSetting.Properties;
using ORiN3.Provider.Config;
using Prism.Services.Dialogs;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.DependencyInjection;
using static Galvolix.CommonUtilities.Windows.Wpf.Windows.DialogParametersExtensions;
using Design.ORiN3.RemoteEngineEx.V1;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.ViewModels
{
	internal partial class AuthoritySettingDialogViewModel : ObservableObject, IDialogAware
	{

		#region プロパティ
		/// <summary>
		/// アクセス制御ポリシー編集アシストインターフェース
		/// </summary>
		private readonly IPolicyEditorAssist _assist = Ioc.Default.GetRequiredService<IPolicyEditorAssist>();

		/// <summary>
		/// 管理者パスワード
		/// </summary>
		private readonly string _password;

		/// <summary>
		/// アクセス制御ポリシー
		/// </summary>
		[ObservableProperty]
		private ObservableCollection<AuthPolicyData> _policies = [];

		/// <summary>
		/// 選択アイテム
		/// </summary>
		[ObservableProperty]
		private AuthPolicyData? _selectedPolicy;

		/// <summary>
		/// KeyIdentity 情報
		/// </summary>
		[ObservableProperty]
		private ObservableCollection<AuthAuthenticationInfo> _authenticationInfos = [];
		#endregion

		#region コマンド
		/// <summary>
		/// アクセス権限追加ダイアログ表示
		/// </summary>
		[RelayCommand]
		private void AddAuthority()
		{
			// Only the password is passed, so the edit dialog opens empty and, having no edited
			// policy, gives its result a new GUID as Id.
			DialogParameters paramater = new DialogParameters().AddData(new AuthoritySettingDialogParameter(_password));
			_dialogService.ShowDialog(AuthorityEditDialog.DialogName, paramater, dialogResult =>
			{
			});
		}

		/// <summary>
		/// アクセス権限削除処理
		/// </summary>
		[RelayCommand]
		private void RemoveAuthority()
		{
			// Without a selection there is no Id to remove, so nothing is asked or sent.
			if (SelectedPolicy is null)
			{
				return;
			}

			DataDialogResult dialogResult;

			BooleanDialogResult choiceResult = _messageBoxService!.ShowQuestionWithBoolean(Resources.Message_Question_DeleteAccessPolicy, Resources.Title_AdvancedSettingTreeCategory_Authority);
			// Only an explicit Yes goes ahead; No or a null answer cancels and the removal does not
			// go ahead.
			if (choiceResult.BoolValue != true)
			{
				return;
			}

			// Filled inside the busy-dialog work instead of throwing out of it, so the outcome
			// message below can be chosen after Show returns.
			RemoteEngineClientException exception = null;

			_busyDialogService!.Show(
				async ct =>
				{
					try
					{
						using IRemoteEngineInternal remoteEngineInternal = await _remoteEngineGetter!.GetAsync(ct).ConfigureAwait(true);
						// Removes by the selected policy's Id, authorised by the administrator
						// password.
						await remoteEngineInternal.RemoveAuthorityAsync(SelectedPolicy.Id, _password, ct);
					}
					catch (RemoteEngineClientException e)
					{
						exception = e;
					}
					catch (Exception e)
					{
						// Any other failure is wrapped with RemoteEngineFatalError, so the message
						// below always has a ResultCode to format.
						exception = new RemoteEngineClientException(ResultCode.RemoteEngineFatalError, innerException: e);
					}
				});
			string message;
			if (exception is not null)
			{
				// RemoteEngine Error [0x{0:X8}]{1}
				message = string.Format(Properties.Resources.Message_RemoteEngineNgWithCode, exception.ResultCode, exception.Message);
			}
			else
			{
				// Success
				message = Properties.Resources.Message_RemoteEngineOk;
			}
			_messageBoxService!.ShowInformation(message);

			// Reloads from the engine whether or not removal succeeded, so the list shows the
			// engine's state instead of dropping the row locally.
			UpdateAuthorityInfos();
		}

		/// <summary>
		/// 編集ダイアログ表示処理
		/// </summary>
		[RelayCommand]
		private void ModifyAuthority()
		{
			if (SelectedPolicy is null)
			{
				return;
			}

			// EditedPolicyParameter makes the edit dialog load this policy and keep its Id and
			// comment in the result.
			DialogParameters parameters = new DialogParameters()
				.AddData(new AuthoritySettingDialogParameter(_password))
				.AddData(new EditedPolicyParameter(SelectedPolicy));

			_dialogService.ShowDialog(AuthorityEditDialog.DialogName, parameters, dialogResult =>
			{

			});

		}

		/// <summary>
		/// ダイアログを閉じる処理
		/// </summary>
		[RelayCommand]
		private void CloseDialog()
		{
			// Closing always reports OK and carries no data back to the caller.
			DataDialogResult dialogResult = new(Prism.Services.Dialogs.ButtonResult.OK);
			RequestClose?.Invoke(dialogResult);
		}
		#endregion

		#region IDialogAware
		/// <summary>
		/// ダイアログクローズ要求
		/// </summary>
		public event Action<IDialogResult>? RequestClose;

		/// <summary>
		/// Dialog Title
		/// </summary>
		public string Title => Resources.Title_AuthoritySettingDialog;

		/// <summary>
		/// Dialog OnClose
		/// </summary>
		/// <returns>true:close可能</returns>
		public bool CanCloseDialog() => true;

		/// <summary>
		/// Dialog Closeイベント
		/// </summary>
		public void OnDialogClosed()
		{
			// Clears the editor assist's shared edit state and unregisters the message handlers
			// added in OnDialogOpened, so a closed dialog no longer opens edit dialogs.
			_assist.Reset();
			WeakReferenceMessenger.Default.UnregisterAll(this);
		}

		/// <summary>
		/// Dialog Openイベント
		/// </summary>
		/// <param name="paramData">Parameter</param>
		/// <exception cref="ArgumentNullException"></exception>
		public void OnDialogOpened(IDialogParameters paramData)
		{
			if (paramData is null)
			{
				throw new ArgumentNullException(nameof(paramData));
			}

			paramData.TryGetValue(out AuthoritySettingDialogParameter param);

			UpdateAuthorityInfos();

			// A copy request passes the policy as TranscriptionPolicyParameter. The edit dialog
			// fills its fields from it but has no edited policy, so it issues a new Id and the
			// result is a new policy.
			WeakReferenceMessenger.Default.Register<OpenPolicyCopyDialogMessage>(this, (sender, message) =>
			{
				// Messages with no payload are ignored.
				if (message.Value == null)
				{
					return;
				}
				DialogParameters parameters = new DialogParameters()
					.AddData(new AuthoritySettingDialogParameter(_password))
					.AddData(new TranscriptionPolicyParameter(message.Value.Policy));
				_dialogService.ShowDialog(AuthorityEditDialog.DialogName, parameters, dialogResult =>
				{
				});
			});
			// An edit request uses EditedPolicyParameter instead, so the original policy's Id and
			// comment are kept.
			WeakReferenceMessenger.Default.Register<OpenPolicyEditDialogMessage>(this, (sender, message) =>
			{
				if (message.Value == null)
				{
					return;
				}
				DialogParameters parameters = new DialogParameters()
					.AddData(new AuthoritySettingDialogParameter(_password))
					.AddData(new EditedPolicyParameter(message.Value.Policy));
				_dialogService.ShowDialog(AuthorityEditDialog.DialogName, parameters, dialogResult =>
				{
				});
			});
		}
		#endregion


		#region メッセージングリスニング
		/// <summary>
		/// アクセス制御ポリシー追加メッセージ 購読処理
		/// </summary>
		/// <param name="msg"></param>
		[RelayCommand]
		private void AddPolicyReceiver(AuthPolicyData msg)
		{
			// Matches by Id. An existing policy is replaced at its old position; otherwise the
			// policy is appended. Either way it becomes the selection.
			AuthPolicyData? exists = Policies.FirstOrDefault(x => x.Id == msg.Id);
			if (exists is not null)
			{
				//	既存のアクセス制御ポリシー更新
				int index = Policies.IndexOf(exists);
				// Example: Policies [A, B, C] and a msg carrying B's Id give index 1, then [A, C],
				// then [A, msg, C].
				Policies.Remove(exists);
				Policies.Insert(index, msg);
				SelectedPolicy = msg;
				return;
			}

			// アクセス制御ポリシー追加
			Policies.Add(msg);
			SelectedPolicy = msg;
		}
		#endregion

		/// <summary>
		/// 認可ポリシー情報更新
		/// </summary>
		private void UpdateAuthorityInfos()
		{
			// Captures the failure so the warning or error can be chosen after Show returns.
			RemoteEngineClientException exception = null;

			_busyDialogService!.Show(
				async ct =>
				{
					try
					{
						using var remoteEngine = await _remoteEngineGetter!.GetAsync(ct).ConfigureAwait(true);
						
						// This default token can never be cancelled, so the provider cache read
						// and both enumerations ignore the busy dialog's ct; only GetAsync uses
						// it.
						CancellationToken boot = new(false);
						// AuthenticationAdaptor uses the provider cache to resolve each
						// authentication's provider configuration and domain.
						var providers = await _availableProvidersStore.GetCacheAsync(boot).ConfigureAwait(true);

						// Results are collected here and copied into Policies only after the whole
						// enumeration finishes, so a failure midway leaves the previous list
						// shown.
						var policys = new List<AuthPolicyData>();
						await foreach (IGetAuthoritiesResult res in remoteEngine.GetAuthoritiesAsync(boot).ConfigureAwait(true))
						{
							IGetAuthConditionsResult[] conditions = res.AuthConditions.ToArray();
							IIdentityTarget[] targets = res.ResourceTargets.ToArray();
							// PolicyAdaptor.Convert maps the engine's condition and target results
							// into the records the edit dialog works with.
							if (!PolicyAdaptor.Convert(conditions, targets, out IReadOnlyList<AuthConditionData> authConditionDatas, out IReadOnlyList<AuthTargetData> authTargetDatas))
							{
								// IDOのデータなどは現時点では処理できないためスキップ
								continue;
							}
							// An empty engine comment is stored as null, the value the edit dialog
							// also uses when it is not editing an existing policy.
							AuthPolicyData data = new AuthPolicyData(authConditionDatas, authTargetDatas)
							{
								Id = res.AuthorityId,
								ActionType = res.ActionType,
								Comment = string.IsNullOrEmpty(res.Comment) ? null : res.Comment,
							};
							policys.Add(data);
						}

						// Clearing and re-adding keeps the same collection instance that the view
						// is bound to.
						Policies.Clear();
						foreach (var policy in policys)
						{
							Policies.Add(policy);
						}

						// 認証管理
						var authentications = new List<AuthenticationData>();

						await foreach (IGetAuthenticationsResult res in remoteEngine.GetAuthenticationsAsync(boot).ConfigureAwait(true))
						{
							// Entries whose provider or authentication domain cannot be resolved
							// against the cache are left out.
							if(!AuthenticationAdaptor.Convert(res, providers, out var providerConfig, out var authDomain))
							{
								continue;
							}
							AuthenticationData data = new AuthenticationData();
							data.AuthenticationId = res.AuthenticationId;
							data.AuthDomainName = authDomain.Name;
							data.ProviderType = providerConfig.ProviderType;
							data.ProviderRole = providerConfig.Role;
							data.AuthenticationTargetId = res.AuthenticationTarget.Id;
							data.AuthenticationMethod = AuthenticationAdaptor.ConvertToMethodText(res.AuthenticationMethod);
							data.Providers = AuthenticationAdaptor.ConvertToProvider(res.Providers!, providers);
							authentications.Add(data);
						}

						// Replaced the same way as Policies, only after the full enumeration has
						// finished.
						Authentications.Clear();
						foreach (var authentication in authentications)
						{
							Authentications.Add(authentication);
						}
					}
					catch (RemoteEngineClientException e)
					{
						exception = e;
					}
					catch (Exception e)
					{
						exception = new RemoteEngineClientException(ResultCode.RemoteEngineFatalError, innerException: e);
					}
				});

			if (exception is not null)
			{
				// A wrong or unset password shows a warning. Any other code, including the wrapped
				// fatal error, shows the error dialog together with the exception.
				if (exception.ResultCode is ResultCode.AuthArgWrongPassword or ResultCode.AuthArgPasswordNotSet)
				{
					_messageBoxService?.ShowWarning(Resources.Message_IncorrectPassword);
				}
				else if (exception is Exception e)
				{
					_messageBoxService?.ShowError(Resources.Message_FailedToAccessRemoteEngine, e);
				}
			}
		}

	}
}
