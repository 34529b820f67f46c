/*
 * Window for setting a password that must be typed twice. Its view model comes from the IoC
 * container, and PasswordInput gets focus once InitializeComponent has created it.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using ORiN3.Configurator.ViewModel.AdvancedSetting.ViewModels;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.Views
{

	/// <summary>
	/// PasswordSettingDialog.xaml の相互作用ロジック
	/// </summary>
	public partial class PasswordSettingDialog
	{

		/// <summary>
		/// 新しいインスタンスを作成する
		/// </summary>
		public PasswordSettingDialog()
		{
			DataContext = Ioc.Default.GetService<PasswordSettingDialogViewModel>();

			InitializeComponent();

			PasswordInput.Focus();
		}

	}

}
