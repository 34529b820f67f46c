// Stand-in for the Prism.Wpf library (assembly Prism.Wpf): region view registration.
using Prism.Ioc;

namespace Prism.Regions;

/// <summary>Keeps which views belong to which named region.</summary>
public interface IRegionViewRegistry
{
    IEnumerable<object> GetContents(string regionName);
    void RegisterViewWithRegion(string regionName, Type viewType);
    void RegisterViewWithRegion(string regionName, Func<object> getContentDelegate);
    event EventHandler<ViewRegisteredEventArgs> ContentRegistered;
}

/// <summary>A view was registered with a region.</summary>
public class ViewRegisteredEventArgs : EventArgs
{
    public ViewRegisteredEventArgs(string regionName, Func<object> getViewDelegate)
    {
        RegionName = regionName;
        GetView = getViewDelegate;
    }

    public string RegionName { get; }

    public Func<object> GetView { get; }
}

/// <summary>Keeps the view registrations and creates the views through the application's container.</summary>
public class RegionViewRegistry : IRegionViewRegistry
{
    private readonly IContainerProvider? _container;
    private readonly Dictionary<string, List<Func<object>>> _registeredContent = new();

    public RegionViewRegistry() { }

    public RegionViewRegistry(IContainerProvider container)
    {
        _container = container;
    }

    public event EventHandler<ViewRegisteredEventArgs>? ContentRegistered;

    public IEnumerable<object> GetContents(string regionName)
    {
        if (!_registeredContent.TryGetValue(regionName, out var list))
        {
            return Array.Empty<object>();
        }
        return list.Select(getContent => getContent()).ToList();
    }

    public void RegisterViewWithRegion(string regionName, Type viewType)
        => RegisterViewWithRegion(regionName, () => (_container ?? ContainerLocator.Container).Resolve(viewType));

    public void RegisterViewWithRegion(string regionName, Func<object> getContentDelegate)
    {
        if (!_registeredContent.TryGetValue(regionName, out var list))
        {
            _registeredContent[regionName] = list = new();
        }
        list.Add(getContentDelegate);
        // Only stores the delegate and raises the event; in Prism a region behaviour listening to
        // ContentRegistered adds the view to the named region, and this stub has no regions.
        ContentRegistered?.Invoke(this, new ViewRegisteredEventArgs(regionName, getContentDelegate));
    }
}

/// <summary>Manages the application's regions.</summary>
public interface IRegionManager
{
    IRegionManager RegisterViewWithRegion(string regionName, Type viewType);
    IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate);
}

/// <summary>Registers views with regions through a view registry.</summary>
public class RegionManager : IRegionManager
{
    private readonly IRegionViewRegistry _regionViewRegistry;

    public RegionManager() : this(new RegionViewRegistry()) { }

    public RegionManager(IRegionViewRegistry regionViewRegistry)
    {
        _regionViewRegistry = regionViewRegistry;
    }

    public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
    {
        _regionViewRegistry.RegisterViewWithRegion(regionName, viewType);
        return this;
    }

    public IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate)
    {
        _regionViewRegistry.RegisterViewWithRegion(regionName, getContentDelegate);
        return this;
    }
}
