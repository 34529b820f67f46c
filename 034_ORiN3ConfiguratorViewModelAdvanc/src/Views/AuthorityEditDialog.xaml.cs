/*
 * Window for editing one access policy. Its view model comes from the IoC container and is set
 * before InitializeComponent, so the XAML bindings resolve against it from the start.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using ORiN3.Configurator.ViewModel.AdvancedSetting.ViewModels;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.Views
{
	/// <summary>
	/// AuthorityEditDialog.xaml の相互作用ロジック
	/// </summary>
	public partial class AuthorityEditDialog
	{
		/// <summary>
		/// コンストラクター
		/// </summary>
		public AuthorityEditDialog()
		{
			DataContext = Ioc.Default.GetService<AuthorityEditDialogViewModel>();
			InitializeComponent();
		}
	}
}
