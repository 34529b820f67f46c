/*
 * Opens the option dialog through Prism's dialog service, and registers that service and the
 * dialog's view model with a Microsoft dependency injection collection.
 */
namespace ORiN3.Configurator.ViewModel.Option
{
    using Microsoft.Extensions.DependencyInjection;
    using Prism.Services.Dialogs;
    using Design.ORiN3.Configurator.ViewModel.Option;
    using ORiN3.Configurator.ViewModel.Option.ViewModels;

    internal class OptionDialogService : IOptionDialogService
    {
        private readonly IDialogService _dialogService;

        public OptionDialogService(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }

        public void Show()
        {
            // Shows the view registered as OptionDialog inside the window registered as
            // ModalWindow, with no parameters; the callback ignores the dialog result.
            _dialogService.ShowDialog("OptionDialog", new DialogParameters(), _ => { return; }, "ModalWindow");
        }
    }

    public static class OptionDialogServiceExtensions
    {
        public static IServiceCollection AddOptionDialogService(this IServiceCollection services)
        {
            return services.AddSingleton<IOptionDialogService, OptionDialogService>()
                           .AddTransient<OptionDialogViewModel>();
        }
    }
}
