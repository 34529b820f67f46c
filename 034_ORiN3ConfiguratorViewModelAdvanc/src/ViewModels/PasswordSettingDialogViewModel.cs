using System;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ORiN3.Configurator.ViewModel.AdvancedSetting.Parameters;
using ORiN3.Configurator.ViewModel.AdvancedSetting.Properties;
using Prism.Services.Dialogs;
using static Galvolix.CommonUtilities.Windows.Wpf.Windows.DialogParametersExtensions;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.ViewModels
{

	/// <summary>
	/// パスワード設定ダイアログの表示内容と操作内容を提供するクラス。
	/// </summary>
	internal partial class PasswordSettingDialogViewModel : ObservableObject, IDialogAware
	{

		#region プロパティ
		/// <summary>
		/// パスワードを保持する。
		/// </summary>
		[ObservableProperty]
		private string _password = string.Empty;

		/// <summary>
		/// 再入力用パスワードを保持する。
		/// </summary>
		[ObservableProperty]
		private string _retypePassword = string.Empty;
		#endregion

		#region コマンド
		/// <summary>
		/// 決定処理
		/// </summary>
		[RelayCommand]
		private void DecisionDialog()
		{
			if (Password != RetypePassword)
			{
				return;
			}
			DataDialogResult dialogResult = new(ButtonResult.OK);
			// Only Password is returned once it matches RetypePassword.
			dialogResult.Parameters.AddData(new PasswordDialogResultData(Password));
			RequestClose?.Invoke(dialogResult);
		}

		/// <summary>
		/// 窓の中止処理
		/// </summary>
		[RelayCommand]
		private void CloseDialog()
		{
			DialogResult dialogResult = new(ButtonResult.Cancel);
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
		public string Title => Resources.Title_PasswordSettingDialog;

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

		}

		/// <summary>
		/// Dialog Openイベント
		/// </summary>
		/// <param name="parameters">Parameter</param>
		public void OnDialogOpened(IDialogParameters parameters)
		{

		}
		#endregion
	}

}
