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
	/// パスワードを入力するためのダイアログの表示内容と操作内容を提供するクラス。
	/// </summary>
	internal partial class PasswordDialogViewModel : ObservableObject, IDialogAware
	{

		/// <summary>
		/// ダイアログクローズ要求が発生したときに発行されるイベント。
		/// </summary>
		public event Action<IDialogResult>? RequestClose;

		/// <summary>
		/// パスワード入力欄に入力された文字列を取得する。
		/// </summary>
		[ObservableProperty]
		private string _password = string.Empty;

		/// <summary>
		/// OK ボタンに対応するコマンド
		/// </summary>
		[RelayCommand]
		private void DecisionDialog()
		{
			var dialogResult = new DataDialogResult(ButtonResult.OK);
			// The typed text is returned as is, empty input included; it is checked on the remote
			// side.
			dialogResult.Parameters.AddData(new PasswordDialogResultData(Password));
			RequestClose?.Invoke(dialogResult);
		}

		/// <summary>
		/// キャンセル ボタンに対応するコマンド
		/// </summary>
		[RelayCommand]
		private void CloseDialog()
		{
			DialogResult dialogResult = new(ButtonResult.Cancel);
			RequestClose?.Invoke(dialogResult);
		}

		/// <summary>
		/// A title for the dialog window.
		/// </summary>
		public string Title => Resources.Title_PasswordDialog;

		/// <summary>
		/// Determines whether the dialog can be closed.
		/// </summary>
		/// <returns>
		/// <see langword="true" /> if the dialog can be closed; otherwise <see langword="false" />.
		/// </returns>
		/// <remarks>
		/// Display a dialog using a standard window.
		/// The close button will be disabled if <see cref="CanCloseDialog" /> returns <see langword="false" />.
		/// </remarks>
		public bool CanCloseDialog() => true;

		/// <summary>
		/// Called when the dialog is closed.
		/// </summary>
		public void OnDialogClosed()
		{

		}

		/// <summary>
		/// Called when the dialog is opened.
		/// </summary>
		/// <param name="parameters">Parameters for the dialog.</param>
		public void OnDialogOpened(IDialogParameters parameters)
		{

		}
	}

}
