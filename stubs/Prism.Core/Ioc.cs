// Stand-in for the Prism.Core library (assembly Prism.Core): the container abstraction.
namespace Prism.Ioc;

/// <summary>Resolves registered types.</summary>
public interface IContainerProvider
{
    object Resolve(Type type);
    object Resolve(Type type, string name);
    bool IsRegistered(Type type);
    bool IsRegistered(Type type, string name);
}

/// <summary>Registers types.</summary>
public interface IContainerRegistry
{
    IContainerRegistry RegisterInstance(Type type, object instance);
    IContainerRegistry RegisterInstance(Type type, object instance, string name);
    IContainerRegistry RegisterSingleton(Type from, Type to);
    IContainerRegistry RegisterSingleton(Type from, Type to, string name);
    IContainerRegistry Register(Type from, Type to);
    IContainerRegistry Register(Type from, Type to, string name);
    bool IsRegistered(Type type);
    bool IsRegistered(Type type, string name);
}

/// <summary>A container that both registers and resolves.</summary>
public interface IContainerExtension : IContainerProvider, IContainerRegistry
{
    void FinalizeExtension();
}

/// <summary>A container extension over an underlying container.</summary>
public interface IContainerExtension<TContainer> : IContainerExtension
{
    TContainer Instance { get; }
}

/// <summary>Generic helpers over the container interfaces.</summary>
public static class ContainerExtensions
{
    public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));

    public static T Resolve<T>(this IContainerProvider provider, string name) => (T)provider.Resolve(typeof(T), name);
}

/// <summary>Gives access to the application's container.</summary>
public static class ContainerLocator
{
    private static Func<IContainerExtension>? _factory;
    private static IContainerExtension? _current;

    public static IContainerExtension Current => _current ??= _factory?.Invoke()!;

    public static IContainerProvider Container => Current;

    public static void SetContainerExtension(Func<IContainerExtension> factory) => _factory = factory;
}
