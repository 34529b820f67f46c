/*
 * Shows the dialog registered as "PasswordDialog" through Prism's dialog service, with no
 * parameters. Only an OK result runs the given action; Cancel or any other result runs nothing.
 * PasswordDialogViewModel and PasswordSettingDialogViewModel both attach a
 * PasswordDialogResultData on OK, and this callback reads it back.
 */
using ORiN3.Configurator.ViewModel.AdvancedSetting.Parameters;
using Prism.Services.Dialogs;
using static Galvolix.CommonUtilities.Windows.Wpf.Windows.DialogParametersExtensions;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting
{

	/// <summary>
	/// プレーンテキストのパスワードを入力するためのダイアログを呼び出すためのサービスクラス。
	/// </summary>
	internal class PasswordDialogService : IPasswordDialogService
	{
		private readonly IDialogService _dialogService;

		/// <summary>
		/// 新しいインスタンスを作成する
		/// </summary>
		/// <param name="dialogService">ダイアログを管理するために使うサービス。</param>
		public PasswordDialogService(IDialogService dialogService)
		{
			_dialogService = dialogService;
		}

		/// <summary>
		/// 指定した操作を行うための情報を指定して、ダイアログを表示する
		/// </summary>
		/// <param name="passwordAction">パスワード入力後に行うアクション</param>
		public void Show(IPasswordAction passwordAction)
		{
			var dialogParameters = new DialogParameters();

			_dialogService.ShowDialog("PasswordDialog", dialogParameters, result =>
			{
				if (result.Result == ButtonResult.OK)
				{
					// The typed password is read from the result parameters and handed to the
					// action, which decides what to do with it.
					var data = result.Parameters.GetData<PasswordDialogResultData>();
					passwordAction.DoPasswordAction(data.Password);
				}
			});
		}
	}
}
