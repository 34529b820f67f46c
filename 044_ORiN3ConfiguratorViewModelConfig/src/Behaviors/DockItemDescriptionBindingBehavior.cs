/*
 * Mirrors a bindable Description value onto the DockItem the behavior is attached to. A binding
 * sets the Description dependency property. Its change callback filters the new value, and the
 * instance method writes it to AssociatedObject.Description.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.Input;
using DevZest.Windows.Docking;
using Microsoft.Xaml.Behaviors;
using ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels;

namespace ORiN3.Configurator.ViewModel.ConfiguratorLog.Behaviors;

public class DockItemDescriptionBindingBehavior : Behavior<DockItem>
{
    public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(DockItemDescriptionBindingBehavior), new FrameworkPropertyMetadata((string?)null, OnDescriptionChanged));

    public string Description
    {
        get { return (string)GetValue(DescriptionProperty); }
        set { SetValue(DescriptionProperty, value); }
    }

    private static void OnDescriptionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not DockItemDescriptionBindingBehavior behavior)
        {
            return;
        }

        // A null new value is skipped, so clearing the source leaves the dock item showing its
        // last description.
        if (e.NewValue is not string newDescription)
        {
            return;
        }

        behavior.OnDescriptionChanged(newDescription);
    }

    private void OnDescriptionChanged(string newDescription)
    {
        AssociatedObject.Description = newDescription;
    }
}
