/*
 * Password entry window whose view model comes from the IoC container. Focus is set only after
 * InitializeComponent has created PasswordInput, so typing starts in that box.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using ORiN3.Configurator.ViewModel.AdvancedSetting.ViewModels;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.Views
{

	/// <summary>
	/// PasswordDialog.xaml の相互作用ロジック
	/// </summary>
	public partial class PasswordDialog
	{

		/// <summary>
		/// 新しいインスタンスを作成する
		/// </summary>
		public PasswordDialog()
		{
			DataContext = Ioc.Default.GetService<PasswordDialogViewModel>();

			InitializeComponent();

			PasswordInput.Focus();
		}

	}

}
