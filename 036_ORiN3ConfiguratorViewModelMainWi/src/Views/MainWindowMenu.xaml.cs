/*
 * Code-behind for the main window's menu: when not in the designer, it takes its view model from
 * the shared service container and then loads its markup.
 */
using System.ComponentModel;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.DependencyInjection;
using ORiN3.Configurator.ViewModel.MainWindow.ViewModels;

namespace ORiN3.Configurator.ViewModel.MainWindow.Views;

/// <summary>
/// メインウィンドウのメニューを表わすユーザコントロール
/// </summary>
public partial class MainWindowMenu : UserControl
{
    public MainWindowMenu()
    {
        if (!DesignerProperties.GetIsInDesignMode(this))
        {
            // GetService returns null if the view model is not registered, which leaves the menu
            // without a DataContext.
            DataContext = Ioc.Default.GetService<MainWindowMenuViewModel>();
        }

        InitializeComponent();
    }
}
