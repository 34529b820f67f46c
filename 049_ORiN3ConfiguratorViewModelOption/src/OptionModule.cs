/*
 * Prism module that registers OptionDialog as a dialog under its type name, so the dialog service
 * can open it by that name.
 */
namespace ORiN3.Configurator.ViewModel.Option
{
    using Prism.Ioc;
    using Prism.Modularity;
    using ORiN3.Configurator.ViewModel.Option.Views;

    public class OptionModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterDialog<OptionDialog>();
        }
    }
}
