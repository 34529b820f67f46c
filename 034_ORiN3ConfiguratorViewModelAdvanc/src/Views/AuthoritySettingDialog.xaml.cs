/*
 * Window listing access policies and authentications. Its view model comes from the IoC container
 * and is assigned before InitializeComponent, so the XAML bindings see it at load.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using ORiN3.Configurator.ViewModel.AdvancedSetting.ViewModels;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.Views
{
	/// <summary>
	/// AuthoritySettingDialog.xaml の相互作用ロジック
	/// </summary>
	public partial class AuthoritySettingDialog
	{
		/// <summary>
		/// コンストラクター
		/// </summary>
		public AuthoritySettingDialog()
		{
			DataContext = Ioc.Default.GetService<AuthoritySettingDialogViewModel>();
			InitializeComponent();
		}
	}
}
