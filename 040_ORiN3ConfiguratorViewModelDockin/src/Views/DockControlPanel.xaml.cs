using CommunityToolkit.Mvvm.DependencyInjection;
using DevZest.Windows.Docking;
using ORiN3.Configurator.ViewModel.Docking.ViewModels;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace ORiN3.Configurator.ViewModel.Docking.Views;

/// <summary>
/// DockControlPanel.xaml の相互作用ロジック
/// </summary>
public partial class DockControlPanel : DockControl
{
    static DockControlPanel()
    {
        // This overrides metadata for every DockControl type, not just this instance; WPF throws
        // if metadata is overridden twice for the same type, so it is done once here.
        KeyboardNavigation.TabNavigationProperty.OverrideMetadata(typeof(DockControl), new FrameworkPropertyMetadata(KeyboardNavigationMode.Contained));
    }

    public DockControlPanel()
    {
        // デザインモードかどうか判定して動的なデータコンテキスト生成を回避
        if (DesignerProperties.GetIsInDesignMode(this) == false)
        {
            // ViewModel を DI で生成
            this.DataContext = Ioc.Default.GetService<DockControlPanelViewModel>();
        }

        // The DataContext is set before InitializeComponent so bindings resolve against the view
        // model from the start.
        InitializeComponent();
    }
}
