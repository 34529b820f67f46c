/*
 * Code-behind for the main window; it takes its view model from the global Ioc container.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using ORiN3.Configurator.ViewModel.Docking.Views;
using ORiN3.Configurator.ViewModel.MainWindow.ViewModels;
using System.Windows;

namespace ORiN3.Configurator.ViewModel.MainWindow.Views
{
  /// <summary>
  /// MainWindow.xaml の相互作用ロジック
  /// </summary>
  public partial class MainWindow : Window
  {
    public MainWindow()
    {
      // The data context is set before InitializeComponent so XAML bindings resolve against it
      // from the start.
      DataContext = Ioc.Default.GetService<MainWindowViewModel>();
      InitializeComponent();
    }
  }
}
