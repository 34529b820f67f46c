namespace ORiN3.Configurator.ViewModel.AdvancedSetting
{
	/// <summary>
	/// パスワード入力後に行う操作 (権限設定ダイアログ、ライセンス設定ダイアログを開く)。
	/// </summary>
	internal interface IPasswordAction
	{
		/// <summary>
		/// パスワードを指定して操作を行います。
		/// </summary>
		/// <param name="password">パスワード</param>
		void DoPasswordAction(string password);
	}
}
