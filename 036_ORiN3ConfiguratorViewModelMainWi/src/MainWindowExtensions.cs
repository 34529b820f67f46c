/*
 * Registers the main window's services on a dependency-injection container: one shared undo
 * handler, and view models built fresh on each resolution.
 */
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.ViewModel.MainWindow.ViewModels;
using Design.ORiN3.Configurator.ViewModel.MainWindow;

namespace ORiN3.Configurator.ViewModel.MainWindow
{
  public static class MainWindowExtensions
  {
    public static IServiceCollection AddMainWindow(this IServiceCollection services)
    {
      // A singleton lets every view model resolved later share one handler and its CanUndo/CanRedo
      // state.
      return services
        .AddSingleton<IMainWindowUndoServiceHandler, MainWindowUndoServiceHandler>()
        .AddTransient<MainWindowViewModel>()
        .AddTransient<MainWindowMenuViewModel>()
        .AddTransient<MainWindowToolBarViewModel>();
    }
  }
}
