/*
 * Code-behind for the main window's toolbar: when not in the designer, its DataContext comes from
 * the shared service container before the markup loads.
 */
using System.ComponentModel;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.DependencyInjection;
using ORiN3.Configurator.ViewModel.MainWindow.ViewModels;

namespace ORiN3.Configurator.ViewModel.MainWindow.Views;

/// <summary>
/// メインウィンドウのツールバーを表わすユーザコントロール
/// </summary>
public partial class MainWindowToolBar : UserControl
{
    public MainWindowToolBar()
    {
        if (!DesignerProperties.GetIsInDesignMode(this))
        {
            DataContext = Ioc.Default.GetService<MainWindowToolBarViewModel>();
        }

        // DataContext is set before InitializeComponent, so the markup's bindings start out with
        // the toolbar view model.
        InitializeComponent();
    }
}
