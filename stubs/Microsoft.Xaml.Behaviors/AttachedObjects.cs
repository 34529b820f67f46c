// Stand-in for the Microsoft.Xaml.Behaviors.Wpf library (assembly Microsoft.Xaml.Behaviors): attached objects and their collections.
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]
[assembly: XmlnsPrefix("http://schemas.microsoft.com/xaml/behaviors", "b")]

namespace Microsoft.Xaml.Behaviors;

/// <summary>An object that can be attached to another object.</summary>
public interface IAttachedObject
{
    DependencyObject? AssociatedObject { get; }
    void Attach(DependencyObject dependencyObject);
    void Detach();
}

/// <summary>A collection of attached objects that all follow the collection's own attachment.</summary>
public abstract class AttachableCollection<T> : FreezableCollection<T>, IAttachedObject
    where T : DependencyObject, IAttachedObject
{
    private readonly List<T> _snapshot = new();
    private DependencyObject? _associatedObject;

    internal AttachableCollection()
    {
        ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
    }

    public DependencyObject? AssociatedObject
    {
        get { ReadPreamble(); return _associatedObject; }
    }

    public void Attach(DependencyObject dependencyObject)
    {
        if (ReferenceEquals(dependencyObject, _associatedObject))
        {
            return;
        }
        if (_associatedObject != null)
        {
            throw new InvalidOperationException("The collection is already attached to another object.");
        }
        WritePreamble();
        _associatedObject = dependencyObject;
        WritePostscript();
        foreach (var item in this)
        {
            item.Attach(dependencyObject);
        }
    }

    public void Detach()
    {
        foreach (var item in this)
        {
            item.Detach();
        }
        WritePreamble();
        _associatedObject = null;
        WritePostscript();
    }

    private void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        if (e.Action == NotifyCollectionChangedAction.Reset)
        {
            foreach (var old in _snapshot)
            {
                old.Detach();
            }
            _snapshot.Clear();
            foreach (var item in this)
            {
                Added(item);
            }
            return;
        }
        if (e.OldItems != null)
        {
            foreach (T item in e.OldItems)
            {
                item.Detach();
                _snapshot.Remove(item);
            }
        }
        if (e.NewItems != null)
        {
            foreach (T item in e.NewItems)
            {
                Added(item);
            }
        }
    }

    private void Added(T item)
    {
        if (_snapshot.Contains(item))
        {
            throw new InvalidOperationException("The same object cannot be added twice.");
        }
        _snapshot.Add(item);
        if (_associatedObject != null)
        {
            item.Attach(_associatedObject);
        }
    }
}

/// <summary>The behaviors of one object.</summary>
public sealed class BehaviorCollection : AttachableCollection<Behavior>
{
    protected override Freezable CreateInstanceCore() => new BehaviorCollection();
}

/// <summary>The triggers of one object.</summary>
public sealed class TriggerCollection : AttachableCollection<TriggerBase>
{
    protected override Freezable CreateInstanceCore() => new TriggerCollection();
}

/// <summary>The actions of one trigger.</summary>
public class TriggerActionCollection : AttachableCollection<TriggerAction>
{
    protected override Freezable CreateInstanceCore() => new TriggerActionCollection();
}

/// <summary>Holds the behaviors and triggers of elements as attached properties.</summary>
public static class Interaction
{
    private static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
        "ShadowTriggers", typeof(TriggerCollection), typeof(Interaction), new FrameworkPropertyMetadata(null, OnTriggersChanged));

    private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
        "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new FrameworkPropertyMetadata(null, OnBehaviorsChanged));

    public static TriggerCollection GetTriggers(DependencyObject obj)
    {
        var triggers = (TriggerCollection?)obj.GetValue(TriggersProperty);
        if (triggers == null)
        {
            triggers = new TriggerCollection();
            obj.SetValue(TriggersProperty, triggers);
        }
        return triggers;
    }

    public static BehaviorCollection GetBehaviors(DependencyObject obj)
    {
        var behaviors = (BehaviorCollection?)obj.GetValue(BehaviorsProperty);
        if (behaviors == null)
        {
            behaviors = new BehaviorCollection();
            obj.SetValue(BehaviorsProperty, behaviors);
        }
        return behaviors;
    }

    private static void OnTriggersChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
        Reattach((IAttachedObject?)args.OldValue, (IAttachedObject?)args.NewValue, obj);
    }

    private static void OnBehaviorsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
        Reattach((IAttachedObject?)args.OldValue, (IAttachedObject?)args.NewValue, obj);
    }

    private static void Reattach(IAttachedObject? oldValue, IAttachedObject? newValue, DependencyObject obj)
    {
        if (ReferenceEquals(oldValue, newValue))
        {
            return;
        }
        if (oldValue?.AssociatedObject != null)
        {
            oldValue.Detach();
        }
        if (newValue != null && obj != null)
        {
            if (newValue.AssociatedObject != null)
            {
                throw new InvalidOperationException("The collection is already attached to another object.");
            }
            newValue.Attach(obj);
        }
    }
}
