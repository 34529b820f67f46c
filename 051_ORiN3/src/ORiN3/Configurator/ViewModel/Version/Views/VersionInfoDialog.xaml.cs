/*
 * Dialog view whose data context is the version view model, resolved from the toolkit's global
 * service provider.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using ORiN3.Configurator.ViewModel.Version.ViewModels;
using System.Windows.Controls;

namespace ORiN3.Configurator.ViewModel.Version.Views;

/// <summary>
/// VersionInfoDialog.xaml の相互作用ロジック
/// </summary>
public partial class VersionInfoDialog : UserControl
{
	public VersionInfoDialog()
	{
		// Resolves a new transient view model each time the view is constructed.
		DataContext = Ioc.Default.GetService<VersionInfoDialogViewModel>();
		InitializeComponent();
	}
}
