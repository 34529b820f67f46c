// Stand-in for the Prism.DryIoc library (assembly Prism.DryIoc): Prism's container interfaces over a DryIoc container.
using System.Windows.Markup;
using DryIoc;
using Prism.Ioc;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.DryIoc")]

namespace Prism.DryIoc;

/// <summary>Registers and resolves through a DryIoc container.</summary>
public class DryIocContainerExtension : IContainerExtension<IContainer>
{
    public DryIocContainerExtension(IContainer container)
    {
        Instance = container;
        Instance.RegisterInstance(typeof(IContainerExtension), this);
        Instance.RegisterInstance(typeof(IContainerProvider), this);
        Instance.RegisterInstance(typeof(IContainerRegistry), this);
    }

    public IContainer Instance { get; }

    public void FinalizeExtension() { }

    public IContainerRegistry RegisterInstance(Type type, object instance)
    {
        Instance.RegisterInstance(type, instance);
        return this;
    }

    public IContainerRegistry RegisterInstance(Type type, object instance, string name)
    {
        Instance.RegisterInstance(type, instance, name);
        return this;
    }

    public IContainerRegistry RegisterSingleton(Type from, Type to)
    {
        Instance.Register(from, to, Reuse.Singleton);
        return this;
    }

    public IContainerRegistry RegisterSingleton(Type from, Type to, string name)
    {
        Instance.Register(from, to, Reuse.Singleton, name);
        return this;
    }

    public IContainerRegistry Register(Type from, Type to)
    {
        Instance.Register(from, to);
        return this;
    }

    public IContainerRegistry Register(Type from, Type to, string name)
    {
        Instance.Register(from, to, serviceKey: name);
        return this;
    }

    /// <summary>
    /// Resolve failures surface as DryIoc's own exceptions here, whereas Prism.DryIoc wraps them in
    /// ContainerResolutionException.
    /// </summary>
    public object Resolve(Type type) => Instance.Resolve(type)!;

    public object Resolve(Type type, string name) => Instance.Resolve(type, name)!;

    public bool IsRegistered(Type type) => Instance.IsRegistered(type);

    public bool IsRegistered(Type type, string name) => Instance.IsRegistered(type, name);
}

/// <summary>A Prism application whose container is DryIoc.</summary>
public abstract class PrismApplication : PrismApplicationBase
{
}
