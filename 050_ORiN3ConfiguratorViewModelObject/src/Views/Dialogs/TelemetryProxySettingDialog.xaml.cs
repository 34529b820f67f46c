/*
 * Code-behind for a WPF dialog control whose view model comes from the CommunityToolkit default
 * service locator.
 */
using System.Windows.Controls;
using CommunityToolkit.Mvvm.DependencyInjection;
using ORiN3.Configurator.ViewModel.ObjectEditor.Dialogs;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.Views.Dialogs;

/// <summary>
/// TelemetryProxySettingDialog.xaml の相互作用ロジック
/// </summary>
public partial class TelemetryProxySettingDialog : UserControl
{
    public TelemetryProxySettingDialog()
    {
        // DataContext is set before InitializeComponent so XAML bindings resolve against the view
        // model at once; an unregistered type leaves it null.
        DataContext = Ioc.Default.GetService<TelemetryProxySettingDialogViewModel>();
        InitializeComponent();
    }
}
