// Stand-in for the Microsoft.Xaml.Behaviors.Wpf library (assembly Microsoft.Xaml.Behaviors): triggers and actions.
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace Microsoft.Xaml.Behaviors;

/// <summary>An action that a trigger runs.</summary>
public abstract class TriggerAction : Animatable, IAttachedObject
{
    public static readonly DependencyProperty IsEnabledProperty =
        DependencyProperty.Register(nameof(IsEnabled), typeof(bool), typeof(TriggerAction), new FrameworkPropertyMetadata(true));

    private readonly Type _associatedObjectTypeConstraint;
    private DependencyObject? _associatedObject;

    internal TriggerAction(Type associatedObjectTypeConstraint)
    {
        _associatedObjectTypeConstraint = associatedObjectTypeConstraint;
    }

    public bool IsEnabled
    {
        get => (bool)GetValue(IsEnabledProperty);
        set => SetValue(IsEnabledProperty, value);
    }

    protected DependencyObject? AssociatedObject { get { ReadPreamble(); return _associatedObject; } }

    DependencyObject? IAttachedObject.AssociatedObject => AssociatedObject;

    internal void CallInvoke(object? parameter)
    {
        if (IsEnabled)
        {
            Invoke(parameter);
        }
    }

    protected abstract void Invoke(object? parameter);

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
            throw new InvalidOperationException("The action is already attached to another object.");
        }
        if (dependencyObject != null && !_associatedObjectTypeConstraint.IsAssignableFrom(dependencyObject.GetType()))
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

/// <summary>An action for objects of type <typeparamref name="T"/>.</summary>
public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
{
    protected TriggerAction() : base(typeof(T)) { }

    protected new T AssociatedObject => (T)base.AssociatedObject!;
}

/// <summary>Runs its actions when something happens.</summary>
[ContentProperty("Actions")]
public abstract class TriggerBase : Animatable, IAttachedObject
{
    private static readonly DependencyPropertyKey ActionsPropertyKey = DependencyProperty.RegisterReadOnly(
        "Actions", typeof(TriggerActionCollection), typeof(TriggerBase), new FrameworkPropertyMetadata());

    public static readonly DependencyProperty ActionsProperty = ActionsPropertyKey.DependencyProperty;

    private readonly Type _associatedObjectTypeConstraint;
    private DependencyObject? _associatedObject;

    internal TriggerBase(Type associatedObjectTypeConstraint)
    {
        _associatedObjectTypeConstraint = associatedObjectTypeConstraint;
        SetValue(ActionsPropertyKey, new TriggerActionCollection());
    }

    public TriggerActionCollection Actions => (TriggerActionCollection)GetValue(ActionsProperty);

    protected DependencyObject? AssociatedObject { get { ReadPreamble(); return _associatedObject; } }

    DependencyObject? IAttachedObject.AssociatedObject => AssociatedObject;

    protected void InvokeActions(object? parameter)
    {
        foreach (var action in Actions)
        {
            action.CallInvoke(parameter);
        }
    }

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
            throw new InvalidOperationException("The trigger is already attached to another object.");
        }
        if (dependencyObject != null && !_associatedObjectTypeConstraint.IsAssignableFrom(dependencyObject.GetType()))
        {
            throw new InvalidOperationException($"{GetType().Name} cannot be attached to {dependencyObject.GetType().Name}.");
        }
        WritePreamble();
        _associatedObject = dependencyObject;
        WritePostscript();
        Actions.Attach(dependencyObject!);
        OnAttached();
    }

    public void Detach()
    {
        OnDetaching();
        WritePreamble();
        _associatedObject = null;
        WritePostscript();
        Actions.Detach();
    }
}

/// <summary>A trigger that listens to a named event of its source (the associated object unless SourceObject is set).</summary>
public abstract class EventTriggerBase : TriggerBase
{
    public static readonly DependencyProperty SourceObjectProperty = DependencyProperty.Register(
        nameof(SourceObject), typeof(object), typeof(EventTriggerBase), new PropertyMetadata(null, OnSourceObjectChanged));

    private readonly Type _sourceTypeConstraint;
    private object? _source;
    private EventInfo? _hookedEvent;
    private Delegate? _handler;

    internal EventTriggerBase(Type sourceTypeConstraint) : base(typeof(DependencyObject))
    {
        _sourceTypeConstraint = sourceTypeConstraint;
    }

    public object? SourceObject
    {
        get => GetValue(SourceObjectProperty);
        set => SetValue(SourceObjectProperty, value);
    }

    /// <summary>The object whose event is listened to.</summary>
    public object? Source => _source;

    protected abstract string GetEventName();

    protected virtual void OnEvent(EventArgs eventArgs)
    {
        InvokeActions(eventArgs);
    }

    protected virtual void OnSourceChanged(object? oldSource, object? newSource) { }

    protected override void OnAttached()
    {
        base.OnAttached();
        if (SourceObject == null)
        {
            ChangeSource(AssociatedObject);
        }
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();
        ChangeSource(null);
    }

    /// <summary>Lets a derived trigger re-read its event name.</summary>
    internal void RehookEvent()
    {
        var source = _source;
        ChangeSource(null);
        ChangeSource(source);
    }

    private static void OnSourceObjectChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
        var trigger = (EventTriggerBase)obj;
        trigger.ChangeSource(args.NewValue ?? trigger.AssociatedObject);
    }

    private void ChangeSource(object? newSource)
    {
        if (ReferenceEquals(newSource, _source))
        {
            return;
        }
        if (newSource != null && !_sourceTypeConstraint.IsAssignableFrom(newSource.GetType()))
        {
            throw new InvalidOperationException($"{GetType().Name} cannot listen to {newSource.GetType().Name}.");
        }
        var oldSource = _source;
        Unhook();
        _source = newSource;
        Hook();
        OnSourceChanged(oldSource, newSource);
    }

    private void Hook()
    {
        var eventName = GetEventName();
        if (_source == null || string.IsNullOrEmpty(eventName))
        {
            return;
        }
        var eventInfo = _source.GetType().GetEvent(eventName);
        if (eventInfo == null)
        {
            if (_source is FrameworkElement element && eventName == "Loaded")
            {
                eventInfo = typeof(FrameworkElement).GetEvent("Loaded");
            }
            else
            {
                throw new ArgumentException($"{_source.GetType().Name} has no event {eventName}.");
            }
        }
        var handlerType = eventInfo!.EventHandlerType!;
        var invoke = handlerType.GetMethod("Invoke")!;
        var parameters = invoke.GetParameters();
        if (parameters.Length != 2 || !typeof(EventArgs).IsAssignableFrom(parameters[1].ParameterType) || invoke.ReturnType != typeof(void))
        {
            throw new ArgumentException($"The event {eventName} does not have the (object, EventArgs) form.");
        }
        _handler = Delegate.CreateDelegate(handlerType, this, typeof(EventTriggerBase).GetMethod(nameof(OnEventImpl), BindingFlags.NonPublic | BindingFlags.Instance)!);
        eventInfo.AddEventHandler(_source, _handler);
        _hookedEvent = eventInfo;
    }

    private void Unhook()
    {
        if (_source != null && _hookedEvent != null && _handler != null)
        {
            _hookedEvent.RemoveEventHandler(_source, _handler);
        }
        _hookedEvent = null;
        _handler = null;
    }

    private void OnEventImpl(object sender, EventArgs eventArgs)
    {
        OnEvent(eventArgs);
    }
}

/// <summary>An event trigger whose source is of type <typeparamref name="T"/>.</summary>
public abstract class EventTriggerBase<T> : EventTriggerBase where T : class
{
    protected EventTriggerBase() : base(typeof(T)) { }

    public new T? Source => (T?)base.Source;
}

/// <summary>Runs its actions when the named event of its source is raised.</summary>
public class EventTrigger : EventTriggerBase<object>
{
    public static readonly DependencyProperty EventNameProperty = DependencyProperty.Register(
        nameof(EventName), typeof(string), typeof(EventTrigger), new FrameworkPropertyMetadata("Loaded", OnEventNameChanged));

    public EventTrigger() { }

    public EventTrigger(string eventName)
    {
        EventName = eventName;
    }

    public string EventName
    {
        get => (string)GetValue(EventNameProperty);
        set => SetValue(EventNameProperty, value);
    }

    protected override string GetEventName() => EventName;

    private static void OnEventNameChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
    {
        ((EventTrigger)sender).RehookEvent();
    }
}

/// <summary>Runs a command when invoked, passing the parameter, the event args or the converted event args.</summary>
public sealed class InvokeCommandAction : TriggerAction<DependencyObject>
{
    public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
        nameof(Command), typeof(ICommand), typeof(InvokeCommandAction), null);
    public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(
        nameof(CommandParameter), typeof(object), typeof(InvokeCommandAction), null);
    public static readonly DependencyProperty EventArgsConverterProperty = DependencyProperty.Register(
        nameof(EventArgsConverter), typeof(IValueConverter), typeof(InvokeCommandAction), new PropertyMetadata(null));

    public ICommand? Command
    {
        get => (ICommand?)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object? CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    public IValueConverter? EventArgsConverter
    {
        get => (IValueConverter?)GetValue(EventArgsConverterProperty);
        set => SetValue(EventArgsConverterProperty, value);
    }

    public bool PassEventArgsToCommand { get; set; }

    protected override void Invoke(object? parameter)
    {
        if (AssociatedObject == null || Command == null)
        {
            return;
        }
        object? commandParameter = CommandParameter;
        if (commandParameter == null && EventArgsConverter != null)
        {
            commandParameter = EventArgsConverter.Convert(parameter, typeof(object), null, CultureInfo.CurrentCulture);
        }
        if (commandParameter == null && PassEventArgsToCommand)
        {
            commandParameter = parameter;
        }
        if (Command.CanExecute(commandParameter))
        {
            Command.Execute(commandParameter);
        }
    }
}
