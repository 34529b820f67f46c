/*
 * User control that edits a list of key-value parameters. Its items, selected item, offered value
 * types, argument flag, and add, remove and edit commands are dependency properties, so a hosting
 * view can bind them to a view model. Only WithArgument and SelectedParameter bind two-way by
 * default; the rest flow from their source unless a binding asks for more.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.Views;

public partial class KeyValueParameters : UserControl
{
    public KeyValueParameters()
    {
        InitializeComponent();

        // The context menu is not in the control's visual tree, so it is given the control's name
        // scope for ElementName bindings to resolve.
        NameScope.SetNameScope(this.DataGridContextMenu, NameScope.GetNameScope(this));
    }

    /// <summary>
    /// Defaults to null. The switch expression has only a discard arm, so it always yields the name
    /// Parameters.
    /// </summary>
    public static readonly DependencyProperty ParametersProperty =
      DependencyProperty.Register(0 switch { _ => nameof(Parameters), }, typeof(System.Collections.IEnumerable), typeof(KeyValueParameters), new FrameworkPropertyMetadata(null));

    public System.Collections.IEnumerable Parameters
    {
        get => (System.Collections.IEnumerable)GetValue(ParametersProperty);
        set => SetValue(ParametersProperty, value);
    }

    /// <summary>
    /// The value types offered in the grid's value type column; null leaves the choice empty.
    /// </summary>
    public static readonly DependencyProperty ValueTypesProperty =
        DependencyProperty.Register(nameof(ValueTypes), typeof(System.Collections.IEnumerable), typeof(KeyValueParameters), new FrameworkPropertyMetadata(null));

    public System.Collections.IEnumerable? ValueTypes
    {
        get => (System.Collections.IEnumerable?)GetValue(ValueTypesProperty);
        set => SetValue(ValueTypesProperty, value);
    }

    /// <summary>
    /// Defaults to true, and changes are written back to the bound source without the binding
    /// having to set Mode=TwoWay.
    /// </summary>
    public static readonly DependencyProperty WithArgumentProperty =
        DependencyProperty.Register(0 switch { _ => nameof(WithArgument), }, typeof(bool), typeof(KeyValueParameters), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public bool WithArgument
    {
        get => (bool)GetValue(WithArgumentProperty);
        set => SetValue(WithArgumentProperty, value);
    }

    /// <summary>
    /// Defaults to null and binds two-way by default, so a selection made in the control reaches
    /// the bound source.
    /// </summary>
    public static readonly DependencyProperty SelectedParameterProperty =
        DependencyProperty.Register(0 switch { _ => nameof(SelectedParameter), }, typeof(object), typeof(KeyValueParameters), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public object? SelectedParameter
    {
        get => GetValue(SelectedParameterProperty);
        set => SetValue(SelectedParameterProperty, value);
    }

    /// <summary>
    /// Defaults to null. Unlike the value properties, it uses UIPropertyMetadata with no two-way
    /// flag.
    /// </summary>
    public static readonly DependencyProperty AddParameterCommandProperty =
       DependencyProperty.Register(0 switch { _ => nameof(AddParameterCommand), }, typeof(ICommand), typeof(KeyValueParameters), new UIPropertyMetadata(null));

    public ICommand? AddParameterCommand
    {
        get { return (ICommand?)GetValue(AddParameterCommandProperty); }
        set { SetValue(AddParameterCommandProperty, value); }
    }

    public static readonly DependencyProperty RemoveParameterCommandProperty =
        DependencyProperty.Register(0 switch { _ => nameof(RemoveParameterCommand), }, typeof(ICommand), typeof(KeyValueParameters), new UIPropertyMetadata(null));
    public ICommand? RemoveParameterCommand
    {
        get { return (ICommand?)GetValue(RemoveParameterCommandProperty); }
        set { SetValue(RemoveParameterCommandProperty, value); }
    }

    /// <summary>
    /// Run by a row's Edit button after the row is selected; null leaves the button without a command.
    /// </summary>
    public static readonly DependencyProperty EditParameterCommandProperty =
        DependencyProperty.Register(nameof(EditParameterCommand), typeof(ICommand), typeof(KeyValueParameters), new UIPropertyMetadata(null));

    public ICommand? EditParameterCommand
    {
        get => (ICommand?)GetValue(EditParameterCommandProperty);
        set => SetValue(EditParameterCommandProperty, value);
    }
}
