/*
 * Copies this behavior's bound Owner window onto the Owner of the window that hosts a UserControl
 * whenever the control's view model raises PropertyChanged for a property named Owner. OnAttached
 * and the Owner property's change callback both subscribe to the view model found through the
 * control's DataContext, and OnDetaching unsubscribes from it. The window update is marshalled
 * onto the application dispatcher, so the view model can raise the event from any thread.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Galvolix.CommonUtilities.Windows.Wpf.Behavior;

public class OwnerChangedBehavior : Microsoft.Xaml.Behaviors.Behavior<UserControl>
{
    public static readonly DependencyProperty OwnerProperty =
        DependencyProperty.Register(nameof(Owner), typeof(Window), typeof(OwnerChangedBehavior),
            new PropertyMetadata(default, OnOwnerChanged));

    public Window Owner
    {
        get => (Window)GetValue(OwnerProperty);
        set => SetValue(OwnerProperty, value);
    }

    /// <summary>
    /// Each new Owner value subscribes again to the current DataContext, which also covers a value
    /// set before the behavior was attached.
    /// </summary>
    private static void OnOwnerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is OwnerChangedBehavior attachedProperty)
        {
            attachedProperty.AttachPropertyChangedHandler();
        }
    }

    protected override void OnAttached()
    {
        base.OnAttached();
        AttachPropertyChangedHandler();
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();
        DetachPropertyChangedHandler();
    }

    private void AttachPropertyChangedHandler()
    {
        // DataContext is read only at this moment, so a view model assigned later is not
        // subscribed until Owner changes or the behavior is attached again.
        if (AssociatedObject?.DataContext is INotifyPropertyChanged viewModel)
        {
            viewModel.PropertyChanged += OnViewModelOwnerChanged;
        }
    }

    private void DetachPropertyChangedHandler()
    {
        if (AssociatedObject?.DataContext is INotifyPropertyChanged viewModel)
        {
            viewModel.PropertyChanged -= OnViewModelOwnerChanged;
        }
    }

    private void OnViewModelOwnerChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only the property name is compared; the window assigned comes from this behavior's Owner
        // property, not from the sender.
        if (e.PropertyName == nameof(Owner))
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                Window parentWindow = Window.GetWindow(AssociatedObject);
                // While the control is not yet inside a window, the change is ignored.
                if (parentWindow != null)
                {
                    parentWindow.Owner = Owner;
                }
            });
        }
    }
}
