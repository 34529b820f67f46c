// Stand-in for the DryIoc library (assembly DryIoc): a small container with the rules the Configurator's App sets.
using System.Reflection;

namespace DryIoc;

/// <summary>How long a resolved object lives.</summary>
public interface IReuse
{
}

/// <summary>The reuse kinds.</summary>
public static class Reuse
{
    public static readonly IReuse Transient = new ReuseKind("Transient");
    public static readonly IReuse Singleton = new ReuseKind("Singleton");

    private sealed class ReuseKind : IReuse
    {
        private readonly string _name;
        public ReuseKind(string name) => _name = name;
        public override string ToString() => _name;
    }
}

/// <summary>Picks the constructor of an implementation type.</summary>
public sealed class FactoryMethodSelector
{
    internal FactoryMethodSelector(Func<Container, Type, ConstructorInfo?> select) => Select = select;

    internal Func<Container, Type, ConstructorInfo?> Select { get; }
}

/// <summary>Constructor selection strategies.</summary>
public static class FactoryMethod
{
    /// <summary>Takes the constructor with the most parameters whose arguments can all be resolved.</summary>
    public static readonly FactoryMethodSelector ConstructorWithResolvableArguments = new((container, type) =>
        type.GetConstructors(BindingFlags.Public | BindingFlags.Instance)
            .OrderByDescending(c => c.GetParameters().Length)
            .FirstOrDefault(c => c.GetParameters().All(p => p.HasDefaultValue || container.CanResolve(p.ParameterType))));

    /// <summary>Takes the only public constructor.</summary>
    internal static readonly FactoryMethodSelector SingleConstructor = new((container, type) =>
    {
        var constructors = type.GetConstructors(BindingFlags.Public | BindingFlags.Instance);
        return constructors.Length == 1 ? constructors[0] : null;
    });
}

/// <summary>How objects are made.</summary>
public sealed class Made
{
    private Made(FactoryMethodSelector factoryMethod) => FactoryMethod = factoryMethod;

    internal FactoryMethodSelector FactoryMethod { get; }

    public static Made Of(FactoryMethodSelector factoryMethod) => new(factoryMethod);
}

/// <summary>Chooses one factory among several registered for the same service.</summary>
public delegate Factory? FactorySelectorRule(Type serviceType, object? serviceKey, KeyValuePair<object, Factory>[] factories);

/// <summary>The rules of a container (immutable; each With... returns a copy).</summary>
public sealed class Rules
{
    public static readonly Rules Default = new();

    internal bool ConcreteTypeDynamicRegistrations { get; private set; }
    internal Func<Type, object?, bool>? ConcreteTypeCondition { get; private set; }
    internal IReuse ConcreteTypeReuse { get; private set; } = Reuse.Transient;
    internal FactoryMethodSelector FactoryMethod { get; private set; } = DryIoc.FactoryMethod.SingleConstructor;
    internal bool FuncAndLazyWithoutRegistration { get; private set; }
    internal bool TrackingDisposableTransients { get; private set; }
    internal FactorySelectorRule? FactorySelector { get; private set; }

    private Rules Copy() => (Rules)MemberwiseClone();

    public Rules WithConcreteTypeDynamicRegistrations(Func<Type, object?, bool>? condition = null, IReuse? reuse = null)
    {
        var rules = Copy();
        rules.ConcreteTypeDynamicRegistrations = true;
        rules.ConcreteTypeCondition = condition;
        rules.ConcreteTypeReuse = reuse ?? Reuse.Transient;
        return rules;
    }

    public Rules With(Made made)
    {
        var rules = Copy();
        rules.FactoryMethod = made.FactoryMethod;
        return rules;
    }

    public Rules WithFuncAndLazyWithoutRegistration()
    {
        var rules = Copy();
        rules.FuncAndLazyWithoutRegistration = true;
        return rules;
    }

    public Rules WithTrackingDisposableTransients()
    {
        var rules = Copy();
        rules.TrackingDisposableTransients = true;
        return rules;
    }

    public Rules WithFactorySelector(FactorySelectorRule rule)
    {
        var rules = Copy();
        rules.FactorySelector = rule;
        return rules;
    }

    /// <summary>Of several factories for one service, takes the one registered last.</summary>
    public static FactorySelectorRule SelectLastRegisteredFactory() =>
        (serviceType, serviceKey, factories) => factories.LastOrDefault(f => serviceKey == null || Equals(f.Key, serviceKey)).Value;
}

/// <summary>Makes the objects of one registration.</summary>
public sealed class Factory
{
    private readonly object _sync = new();
    private object? _singleton;
    private bool _made;

    internal Factory(Type implementationType, IReuse reuse)
    {
        ImplementationType = implementationType;
        Reuse = reuse;
    }

    internal Factory(object instance)
    {
        ImplementationType = instance.GetType();
        Reuse = DryIoc.Reuse.Singleton;
        _singleton = instance;
        _made = true;
        IsInstance = true;
    }

    public Type ImplementationType { get; }

    public IReuse Reuse { get; }

    internal bool IsInstance { get; }

    internal object Make(Container container)
    {
        if (Reuse != DryIoc.Reuse.Singleton)
        {
            return container.Construct(ImplementationType, trackDisposable: true);
        }
        lock (_sync)
        {
            if (!_made)
            {
                _singleton = container.Construct(ImplementationType, trackDisposable: false);
                _made = true;
            }
            return _singleton!;
        }
    }

    internal void DisposeSingleton()
    {
        if (!IsInstance && _made && _singleton is IDisposable disposable)
        {
            disposable.Dispose();
        }
    }
}

/// <summary>What to do when a service cannot be resolved.</summary>
public enum IfUnresolved
{
    Throw,
    ReturnDefault,
}

/// <summary>The container interface.</summary>
public interface IContainer : IDisposable
{
    Rules Rules { get; }
    void Register(Type serviceType, Type implementationType, IReuse? reuse = null, object? serviceKey = null);
    void RegisterInstance(Type serviceType, object instance, object? serviceKey = null);
    object? Resolve(Type serviceType, IfUnresolved ifUnresolved = IfUnresolved.Throw);
    object? Resolve(Type serviceType, object? serviceKey, IfUnresolved ifUnresolved = IfUnresolved.Throw);
    bool IsRegistered(Type serviceType, object? serviceKey = null);
}

/// <summary>Resolution failed.</summary>
public class ContainerException : InvalidOperationException
{
    public ContainerException(string message) : base(message) { }
}

/// <summary>A container of registrations (service type and optional key to factories).</summary>
public class Container : IContainer
{
    private static readonly object DefaultKey = new();
    private readonly object _sync = new();
    private readonly Dictionary<Type, List<KeyValuePair<object, Factory>>> _registrations = new();
    private readonly List<IDisposable> _trackedTransients = new();
    private readonly Dictionary<Type, Factory> _dynamicFactories = new();
    [ThreadStatic] private static HashSet<Type>? _resolving;

    public Container() : this(Rules.Default) { }

    public Container(Rules rules)
    {
        Rules = rules;
    }

    public Rules Rules { get; }

    public void Register(Type serviceType, Type implementationType, IReuse? reuse = null, object? serviceKey = null)
    {
        if (!serviceType.IsAssignableFrom(implementationType) && !(serviceType.IsGenericTypeDefinition && implementationType.IsGenericTypeDefinition))
        {
            throw new ContainerException($"{implementationType} is not assignable to {serviceType}.");
        }
        Add(serviceType, serviceKey, new Factory(implementationType, reuse ?? Reuse.Transient));
    }

    public void RegisterInstance(Type serviceType, object instance, object? serviceKey = null)
    {
        Add(serviceType, serviceKey, new Factory(instance));
    }

    private void Add(Type serviceType, object? serviceKey, Factory factory)
    {
        lock (_sync)
        {
            if (!_registrations.TryGetValue(serviceType, out var list))
            {
                _registrations[serviceType] = list = new();
            }
            list.Add(new(serviceKey ?? DefaultKey, factory));
        }
    }

    public bool IsRegistered(Type serviceType, object? serviceKey = null) => FindFactory(serviceType, serviceKey) != null;

    public object? Resolve(Type serviceType, IfUnresolved ifUnresolved = IfUnresolved.Throw) => Resolve(serviceType, null, ifUnresolved);

    public object? Resolve(Type serviceType, object? serviceKey, IfUnresolved ifUnresolved = IfUnresolved.Throw)
    {
        var factory = FindFactory(serviceType, serviceKey) ?? FindDynamicFactory(serviceType, serviceKey);
        if (factory != null)
        {
            return factory.Make(this);
        }
        if (serviceKey == null && Rules.FuncAndLazyWithoutRegistration && serviceType.IsGenericType)
        {
            var definition = serviceType.GetGenericTypeDefinition();
            var argument = serviceType.GetGenericArguments()[0];
            if (definition == typeof(Func<>))
            {
                return typeof(Container).GetMethod(nameof(MakeFunc), BindingFlags.NonPublic | BindingFlags.Instance)!
                    .MakeGenericMethod(argument).Invoke(this, null);
            }
            if (definition == typeof(Lazy<>))
            {
                return typeof(Container).GetMethod(nameof(MakeLazy), BindingFlags.NonPublic | BindingFlags.Instance)!
                    .MakeGenericMethod(argument).Invoke(this, null);
            }
        }
        if (serviceType == typeof(IContainer) || serviceType == typeof(Container))
        {
            return this;
        }
        if (ifUnresolved == IfUnresolved.ReturnDefault)
        {
            return null;
        }
        throw new ContainerException($"Unable to resolve {serviceType}{(serviceKey == null ? string.Empty : $" with key {serviceKey}")}.");
    }

    private Func<T> MakeFunc<T>() => () => (T)Resolve(typeof(T))!;

    private Lazy<T> MakeLazy<T>() => new(() => (T)Resolve(typeof(T))!);

    internal bool CanResolve(Type type)
    {
        if (FindFactory(type, null) != null || FindDynamicFactory(type, null) != null || type == typeof(IContainer) || type == typeof(Container))
        {
            return true;
        }
        if (Rules.FuncAndLazyWithoutRegistration && type.IsGenericType
            && (type.GetGenericTypeDefinition() == typeof(Func<>) || type.GetGenericTypeDefinition() == typeof(Lazy<>)))
        {
            return CanResolve(type.GetGenericArguments()[0]);
        }
        return false;
    }

    private Factory? FindFactory(Type serviceType, object? serviceKey)
    {
        KeyValuePair<object, Factory>[] candidates;
        lock (_sync)
        {
            if (!_registrations.TryGetValue(serviceType, out var list) || list.Count == 0)
            {
                return null;
            }
            candidates = list.ToArray();
        }
        var key = serviceKey ?? DefaultKey;
        if (Rules.FactorySelector != null)
        {
            return Rules.FactorySelector(serviceType, key, candidates);
        }
        var matching = candidates.Where(x => Equals(x.Key, key)).ToArray();
        if (matching.Length > 1)
        {
            throw new ContainerException($"{serviceType} has {matching.Length} registrations and no rule to choose one.");
        }
        return matching.Length == 1 ? matching[0].Value : null;
    }

    private Factory? FindDynamicFactory(Type serviceType, object? serviceKey)
    {
        if (serviceKey != null || !Rules.ConcreteTypeDynamicRegistrations
            || serviceType.IsAbstract || serviceType.IsInterface || serviceType.IsPrimitive || serviceType == typeof(string)
            || serviceType.IsGenericTypeDefinition || serviceType.IsArray || typeof(Delegate).IsAssignableFrom(serviceType)
            || serviceType.GetConstructors(BindingFlags.Public | BindingFlags.Instance).Length == 0)
        {
            return null;
        }
        if (Rules.ConcreteTypeCondition != null && !Rules.ConcreteTypeCondition(serviceType, serviceKey))
        {
            return null;
        }
        lock (_sync)
        {
            if (!_dynamicFactories.TryGetValue(serviceType, out var factory))
            {
                _dynamicFactories[serviceType] = factory = new Factory(serviceType, Rules.ConcreteTypeReuse);
            }
            return factory;
        }
    }

    internal object Construct(Type implementationType, bool trackDisposable)
    {
        _resolving ??= new HashSet<Type>();
        if (!_resolving.Add(implementationType))
        {
            throw new ContainerException($"Recursive dependency on {implementationType}.");
        }
        try
        {
            var constructor = Rules.FactoryMethod.Select(this, implementationType)
                ?? throw new ContainerException($"No constructor of {implementationType} can be used.");
            var arguments = constructor.GetParameters()
                .Select(p => p.HasDefaultValue && !CanResolve(p.ParameterType) ? p.DefaultValue : Resolve(p.ParameterType))
                .ToArray();
            var instance = constructor.Invoke(arguments);
            if (trackDisposable && Rules.TrackingDisposableTransients && instance is IDisposable disposable)
            {
                lock (_sync)
                {
                    _trackedTransients.Add(disposable);
                }
            }
            return instance;
        }
        finally
        {
            _resolving.Remove(implementationType);
        }
    }

    public void Dispose()
    {
        List<IDisposable> transients;
        List<Factory> factories;
        lock (_sync)
        {
            transients = _trackedTransients.ToList();
            _trackedTransients.Clear();
            factories = _registrations.Values.SelectMany(x => x.Select(y => y.Value)).Concat(_dynamicFactories.Values).ToList();
        }
        foreach (var disposable in transients)
        {
            disposable.Dispose();
        }
        foreach (var factory in factories)
        {
            factory.DisposeSingleton();
        }
    }
}
