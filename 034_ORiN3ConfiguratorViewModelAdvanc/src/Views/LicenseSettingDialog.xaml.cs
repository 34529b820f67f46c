/*
 * Window for license activation and removal. Its view model comes from the IoC container and is
 * set before InitializeComponent, so the XAML bindings resolve against it at load.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using ORiN3.Configurator.ViewModel.AdvancedSetting.ViewModels;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.Views
{
	/// <summary>
	/// LicenseSettingDialog.xaml の相互作用ロジック
	/// </summary>
	public partial class LicenseSettingDialog
	{
		/// <summary>
		/// コンストラクター
		/// </summary>
		public LicenseSettingDialog()
		{
			DataContext = Ioc.Default.GetService<LicenseSettingDialogViewModel>();
			InitializeComponent();
		}
	}
}
