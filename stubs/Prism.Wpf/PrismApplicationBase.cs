// Stand-in for the Prism.Wpf library (assembly Prism.Wpf): the application base that builds the container, modules and shell.
using System.Windows;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;

namespace Prism;

/// <summary>Starts a Prism application: container, registrations, module catalog, shell, modules.</summary>
public abstract class PrismApplicationBase : Application
{
    private IContainerExtension? _containerExtension;
    private IModuleCatalog? _moduleCatalog;

    public IContainerProvider Container => _containerExtension!;

    protected override void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);
        ConfigureViewModelLocator();
        Initialize();
        OnInitialized();
    }

    protected virtual void ConfigureViewModelLocator()
    {
        ViewModelLocationProvider.SetDefaultViewModelFactory((view, type) => Container.Resolve(type));
    }

    protected virtual void Initialize()
    {
        ContainerLocator.SetContainerExtension(CreateContainerExtension);
        _containerExtension = ContainerLocator.Current;
        _moduleCatalog = CreateModuleCatalog();
        RegisterRequiredTypes(_containerExtension);
        RegisterTypes(_containerExtension);
        _containerExtension.FinalizeExtension();
        ConfigureModuleCatalog(_moduleCatalog);
        var shell = CreateShell();
        if (shell != null)
        {
            if (shell is FrameworkElement element && ViewModelLocator.GetAutoWireViewModel(element) == null && element.DataContext == null)
            {
                ViewModelLocator.SetAutoWireViewModel(element, true);
            }
            // Unlike Prism, the shell gets no region manager attached and its regions are not
            // updated before InitializeShell.
            InitializeShell(shell);
        }
        InitializeModules();
    }

    protected abstract IContainerExtension CreateContainerExtension();

    protected virtual IModuleCatalog CreateModuleCatalog() => new ModuleCatalog();

    protected virtual void RegisterRequiredTypes(IContainerRegistry containerRegistry)
    {
        // Only these five are registered; Prism also registers services such as the event
        // aggregator and the module manager.
        containerRegistry.RegisterInstance(typeof(IModuleCatalog), _moduleCatalog!);
        containerRegistry.RegisterSingleton(typeof(IDialogService), typeof(DialogService));
        containerRegistry.Register(typeof(IDialogWindow), typeof(DialogWindow));
        containerRegistry.RegisterSingleton(typeof(IRegionViewRegistry), typeof(RegionViewRegistry));
        containerRegistry.RegisterSingleton(typeof(IRegionManager), typeof(RegionManager));
    }

    protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

    protected virtual void ConfigureModuleCatalog(IModuleCatalog moduleCatalog) { }

    protected abstract Window CreateShell();

    protected virtual void InitializeShell(Window shell)
    {
        MainWindow = shell;
    }

    protected virtual void InitializeModules()
    {
        new ModuleManager(_moduleCatalog!, _containerExtension!).Run();
    }

    protected virtual void OnInitialized()
    {
        MainWindow?.Show();
    }
}
