// Stand-in for the Prism.Core library (assembly Prism.Core): modules.
using Prism.Ioc;

namespace Prism.Modularity;

/// <summary>A module registers its types and is then initialised.</summary>
public interface IModule
{
    void RegisterTypes(IContainerRegistry containerRegistry);
    void OnInitialized(IContainerProvider containerProvider);
}

/// <summary>Describes a module of the catalog.</summary>
public interface IModuleInfo
{
    string ModuleName { get; }
    string ModuleType { get; }
}

/// <summary>The modules of an application.</summary>
public interface IModuleCatalog
{
    IEnumerable<IModuleInfo> Modules { get; }
    IModuleCatalog AddModule(IModuleInfo moduleInfo);
    void Initialize();
}

/// <summary>A module entry by type.</summary>
public class ModuleInfo : IModuleInfo
{
    public ModuleInfo(Type moduleType) : this(moduleType.Name, moduleType.AssemblyQualifiedName!) { }

    public ModuleInfo(string moduleName, string moduleType)
    {
        ModuleName = moduleName;
        ModuleType = moduleType;
    }

    public string ModuleName { get; }

    public string ModuleType { get; }
}

/// <summary>A catalog of modules held in memory.</summary>
public class ModuleCatalog : IModuleCatalog
{
    private readonly List<IModuleInfo> _modules = new();

    public IEnumerable<IModuleInfo> Modules => _modules;

    public IModuleCatalog AddModule(IModuleInfo moduleInfo)
    {
        if (_modules.Any(x => x.ModuleName == moduleInfo.ModuleName))
        {
            throw new InvalidOperationException($"A module named {moduleInfo.ModuleName} is already in the catalog.");
        }
        _modules.Add(moduleInfo);
        return this;
    }

    /// <summary>
    /// Empty here; Prism's catalog loads and validates its modules at this point.
    /// </summary>
    public virtual void Initialize() { }
}

/// <summary>Catalog helpers.</summary>
public static class ModuleCatalogExtensions
{
    public static IModuleCatalog AddModule<T>(this IModuleCatalog catalog) where T : IModule
        => catalog.AddModule(new ModuleInfo(typeof(T)));
}

/// <summary>Creates, registers and initialises the modules of the catalog.</summary>
public class ModuleManager
{
    private readonly IModuleCatalog _catalog;
    private readonly IContainerExtension _container;

    public ModuleManager(IModuleCatalog catalog, IContainerExtension container)
    {
        _catalog = catalog;
        _container = container;
    }

    public void Run()
    {
        _catalog.Initialize();
        var modules = new List<IModule>();
        foreach (var info in _catalog.Modules)
        {
            var type = Type.GetType(info.ModuleType, throwOnError: true)!;
            // Built by Activator, so a module needs a parameterless constructor; Prism resolves
            // modules through the container.
            var module = (IModule)Activator.CreateInstance(type)!;
            module.RegisterTypes(_container);
            modules.Add(module);
        }
        // All modules register before any initialises; Prism runs both steps for each module in
        // turn.
        foreach (var module in modules)
        {
            module.OnInitialized(_container);
        }
    }
}
