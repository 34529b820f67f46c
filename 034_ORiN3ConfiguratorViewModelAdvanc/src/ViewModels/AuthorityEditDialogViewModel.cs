using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using Design.ORiN3.RemoteEngine.Internal.V1;
using ORiN3.Configurator.ViewModel.AdvancedSetting.PolicyCreateSupports;
using ORiN3.Configurator.ViewModel.AdvancedSetting.Properties;
using Prism.Services.Dialogs;
using Prism.Services.Dialogs.Wpf;
using static Galvolix.CommonUtilities.Windows.Wpf.Windows.DialogParametersExtensions;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.ViewModels
{

	/// <summary>
	/// アクセス権限 編集ダイアログの表示内容と操作内容を提供するクラス。
	/// </summary>
	internal partial class AuthorityEditDialogViewModel : ObservableObject, IDialogAware
	{
		/// <summary>
		/// ダイアログクローズ要求
		/// </summary>
		public event Action<IDialogResult>? RequestClose;

		#region プロパティ
		/// <summary>
		/// アクセス制御ポリシー編集アシストインターフェース
		/// </summary>
		private readonly IPolicyEditorAssist _assist = Ioc.Default.GetRequiredService<IPolicyEditorAssist>();

		/// <summary>
		/// 権限の編集対象となるアクセス権限情報
		/// </summary>
		private AuthPolicyData? _editedPolicy;

		/// <summary>
		/// UI で入力されたアクセス権限
		/// </summary>
		[ObservableProperty]
		private ActionType _authority = ActionType.Allow;

		/// <summary>
		/// 条件リストの選択項目
		/// </summary>
		[ObservableProperty]
		private AuthConditionData? _selectedCondition;

		/// <summary>
		/// 条件リスト
		/// </summary>
		[ObservableProperty]
		private ObservableCollection<AuthConditionData> _authConditions = [];

		/// <summary>
		/// アクセス対象タイプ
		/// </summary>
		[ObservableProperty]
		private AuthForSelectTarget _authTargetSelector = AuthForSelectTarget.Entity;

		/// <summary>
		/// ターゲットリストの選択項目
		/// </summary>
		[ObservableProperty]
		private AuthTargetData? _selectedTarget;

		/// <summary>
		/// ターゲットリスト
		/// </summary>
		[ObservableProperty]
		private ObservableCollection<AuthTargetData> _authTargets = [];
		#endregion

		#region コマンド
		/// <summary>
		/// 条件追加処理
		/// </summary>
		[RelayCommand]
		private void AddCondition()
		{
			// Modal child dialog; execution waits here until it closes.
			AdditionalConditionInputDialog inputDialog = new();
			inputDialog.ShowDialog();
			if (!inputDialog.IsOk)
			{
				return;
			}

			// ResultData is assumed non-null whenever IsOk is true.
			AuthConditionData res = inputDialog.ResultData!;

			// Duplicates are matched on all three fields; a condition differing in any one of them
			// is added.
			bool exists = AuthConditions.Any(x => x.Name == res.Name
				&& x.Type == res.Type && x.Value == res.Value);
			if (exists)
			{
				// 追加済みの条件の場合は何も行わない
				return;
			}

			AuthConditions.Add(res);
		}

		/// <summary>
		/// 条件削除処理
		/// </summary>
		[RelayCommand]
		private void RemoveCondition()
		{
			if (SelectedCondition is null)
			{
				return;
			}
			// Clearing the selection afterwards stops a second remove from targeting a stale item.
			AuthConditions.Remove(SelectedCondition);
			SelectedCondition = null;
		}

		/// <summary>
		/// ターゲット追加処理
		/// </summary>
		[RelayCommand]
		private void AddTarget()
		{
			// The dialog receives the current target type so input matches the selected kind.
			AdditionalTargetInputDialog inputDialog = new(AuthTargetSelector);
			inputDialog.ShowDialog();
			if (!inputDialog.IsOk)
			{
				return;
			}

			AuthTargetData res = inputDialog.ResultData!;

			// A target counts as a duplicate only when type, name and value all match.
			bool exists = AuthTargets.Any(x => x.TargetType == res.TargetType
				&& x.Name == res.Name && x.Value == res.Value);
			if (exists)
			{
				// 追加済みのターゲットの場合は何も行わない
				return;
			}

			AuthTargets.Add(res);
		}

		/// <summary>
		/// ターゲット削除処理
		/// </summary>
		[RelayCommand]
		private void RemoveTarget()
		{
			if (SelectedTarget is null)
			{
				return;
			}
			AuthTargets.Remove(SelectedTarget);
			SelectedTarget = null;
		}

		/// <summary>
		/// 確定処理
		/// </summary>
		[RelayCommand]
		private void DecisionDialog()
		{
			IDataDialogResult dialogResult;

			// On conversion failure the dialog closes with Abort and no policy is returned.
			bool succeeded = PolicyAdaptor.Convert(AuthConditions, AuthTargets, Authority, _editedPolicy?.Comment,
				out IGetAuthConditionsResult[] conditions, out IIdentityTarget[] targets);
			if (!succeeded)
			{
				dialogResult = new DataDialogResult(Prism.Services.Dialogs.ButtonResult.Abort);
				RequestClose?.Invoke(dialogResult);
				return;
			}

			// アクセス権限情報を作成
			AuthPolicyData newPolicy = new()
			{
				Id = _editedPolicy is not null ? _editedPolicy.Id : Guid.NewGuid().ToString(),
				ActionType = Authority,
				Conditions = AuthConditions.ToList(),
				Targets = AuthTargets.ToList(),
				Comment = _editedPolicy is not null ? _editedPolicy.Comment : null,
			};
			// ダイアログ用パラメータ作成
			DialogParameters parameters = new DialogParameters();
			parameters.AddData(new AuthorityEditDialogResult(newPolicy));

			dialogResult = new DataDialogResult(Prism.Services.Dialogs.ButtonResult.OK, parameters);
			RequestClose?.Invoke(dialogResult);
		}

		/// <summary>
		/// ダイアログ中止処理
		/// </summary>
		[RelayCommand]
		private void CloseDialog()
		{
			DataDialogResult dialogResult = new(Prism.Services.Dialogs.ButtonResult.Cancel);
			RequestClose?.Invoke(dialogResult);
		}
		#endregion

		#region IDialogAware
		/// <summary>
		/// A title for the dialog window.
		/// </summary>
		public string Title => Resources.Title_AuthorityEditDialog;

		/// <summary>
		/// Determines whether the dialog can be closed.
		/// </summary>
		/// <returns>
		/// <see langword="true" /> if the dialog can be closed; otherwise <see langword="false" />.
		/// </returns>
		/// <remarks>
		/// Display a dialog using a standard window.<br />
		/// The close button will be disabled if <see cref="CanCloseDialog" /> returns <see langword="false" />.
		/// </remarks>
		public bool CanCloseDialog() => true;

		/// <summary>
		/// Called when the dialog is closed.
		/// </summary>
		public void OnDialogClosed()
		{
			// Only reset the shared assist when this dialog put it into edit mode.
			if (_assist.IsEdit)
			{
				_assist.Reset();
			}
		}

		/// <summary>
		/// Called when the dialog is opened.
		/// </summary>
		/// <param name="parameters">Parameters for the dialog.</param>
		public void OnDialogOpened(IDialogParameters parameters)
		{
			// Edit mode: the policy is changed in place, so its Id is kept.
			if (parameters.TryGetValue(out EditedPolicyParameter p))
			{
				_editedPolicy = p.Policy;
				_assist.IsEdit = true;
				_assist.EditedPolicy = null;
			}
			else if (parameters.TryGetValue(out TranscriptionPolicyParameter t))
			{
				_editedPolicy = null;
				_assist.IsEdit = true;
				_assist.EditedPolicy = t.Policy;
			}
			else
			{
				_editedPolicy = null;
				_assist.IsEdit = false;
				_assist.EditedPolicy = null;
			}

			// The edit branch and the copy branch are mutually exclusive, so at most one of these
			// blocks runs.
			if (_editedPolicy is not null)
			{
				Authority = _editedPolicy.ActionType;
				AuthConditions = new ObservableCollection<AuthConditionData>(_editedPolicy.Conditions);
				AuthTargets = new ObservableCollection<AuthTargetData>(_editedPolicy.Targets);
			}
			if (_assist.EditedPolicy is not null)
			{
				Authority = _assist.EditedPolicy.ActionType;
				AuthConditions = new ObservableCollection<AuthConditionData>(_assist.EditedPolicy.Conditions);
				AuthTargets = new ObservableCollection<AuthTargetData>(_assist.EditedPolicy.Targets);
				// The copy source is cleared after use so a later open does not pick it up again.
				_assist.EditedPolicy = null;
			}
		}
		#endregion
	}
}
