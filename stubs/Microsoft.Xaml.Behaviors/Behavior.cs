// Stand-in for the Microsoft.Xaml.Behaviors.Wpf library (assembly Microsoft.Xaml.Behaviors): behaviors.
using System.Windows;
using System.Windows.Media.Animation;

namespace Microsoft.Xaml.Behaviors;

/// <summary>Adds functionality to the object it is attached to.</summary>
public abstract class Behavior : Animatable, IAttachedObject
{
    private readonly Type _associatedType;
    private DependencyObject? _associatedObject;

    internal Behavior(Type associatedType)
    {
        _associatedType = associatedType;
    }

    protected Type AssociatedType { get { ReadPreamble(); return _associatedType; } }

    protected DependencyObject? AssociatedObject { get { ReadPreamble(); return _associatedObject; } }

    DependencyObject? IAttachedObject.AssociatedObject => AssociatedObject;

    protected virtual void OnAttached() { }

    protected virtual void OnDetaching() { }

    protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType())!;

    public void Attach(DependencyObject dependencyObject)
    {
        if (ReferenceEquals(dependencyObject, _associatedObject))
        {
            return;
        }
        if (_associatedObject != null)
        {
            throw new InvalidOperationException("The behavior is already attached to another object.");
        }
        if (dependencyObject != null && !_associatedType.IsAssignableFrom(dependencyObject.GetType()))
        {
            throw new InvalidOperationException($"{GetType().Name} cannot be attached to {dependencyObject.GetType().Name}.");
        }
        WritePreamble();
        _associatedObject = dependencyObject;
        WritePostscript();
        OnAttached();
    }

    public void Detach()
    {
        OnDetaching();
        WritePreamble();
        _associatedObject = null;
        WritePostscript();
    }
}

/// <summary>A behavior for objects of type <typeparamref name="T"/>.</summary>
public abstract class Behavior<T> : Behavior where T : DependencyObject
{
    protected Behavior() : base(typeof(T)) { }

    protected new T AssociatedObject => (T)base.AssociatedObject!;
}
