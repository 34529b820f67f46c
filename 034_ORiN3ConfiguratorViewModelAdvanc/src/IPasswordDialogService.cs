namespace ORiN3.Configurator.ViewModel.AdvancedSetting
{
	/// <summary>
	/// パスワード入力ダイアログを表示し、OK で閉じられたら入力されたパスワードで操作を行うサービス。
	/// </summary>
	internal interface IPasswordDialogService
	{
		/// <summary>
		/// 指定した操作を行うための情報を指定して、ダイアログを表示する
		/// </summary>
		/// <param name="passwordAction">パスワード入力後に行うアクション</param>
		void Show(IPasswordAction passwordAction);
	}
}
