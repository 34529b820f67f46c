/*
 * Code-behind for a panel defined in XAML that exposes ItemsSource, ItemTemplate and Orientation
 * as dependency properties, so the markup can bind to them and callers can set them like an
 * ItemsControl. No metadata is given, so the defaults are null, null, and the first Orientation
 * value, Horizontal.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace Galvolix.CommonUtilities.Windows.Wpf.Control;

public partial class StackItemsPanel
{
    public static readonly DependencyProperty ItemsSourceProperty
        = DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(StackItemsPanel));

    public static readonly DependencyProperty ItemTemplateProperty
        = DependencyProperty.Register(nameof(ItemTemplate), typeof(DataTemplate), typeof(StackItemsPanel));

    public static readonly DependencyProperty OrientationProperty
        = DependencyProperty.Register(nameof(Orientation), typeof(Orientation), typeof(StackItemsPanel));

    public StackItemsPanel()
    {
        InitializeComponent();
    }

    public IEnumerable? ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public DataTemplate? ItemTemplate
    {
        get => (DataTemplate)GetValue(ItemTemplateProperty);
        set => SetValue(ItemTemplateProperty, value);
    }

    public Orientation Orientation
    {
        get => (Orientation)GetValue(OrientationProperty);
        set => SetValue(OrientationProperty, value);
    }
}
