/*
 * Adds popup-list word lookup to a ComboBox by attaching an inner TextBoxWithPopupListBehavior to
 * the TextBox named PART_EditableTextBox in the ComboBox's template. The five dependency
 * properties act as relays: each change callback copies the new value onto that inner behavior.
 * Because the inner behavior exists from construction, values set before loading are already in
 * place when it is attached. Attachment happens on the first Loaded event that finds the template
 * part, and the ComboBox's IsTabStop is copied to the text box at the same time.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Galvolix.CommonUtilities.Windows.Wpf.Behavior;

public class ComboBoxWithPopupListBehavior : Behavior<ComboBox>
{
    public static readonly DependencyProperty FindWordFuncProperty = DependencyProperty.Register(nameof(FindWordFunc),
        typeof(FindWordDelegate), typeof(ComboBoxWithPopupListBehavior), new PropertyMetadata(null,
            OnFindWordFuncChanged));

    public static readonly DependencyProperty PartialUpdateProperty = DependencyProperty.Register(nameof(PartialUpdate),
        typeof(bool), typeof(ComboBoxWithPopupListBehavior), new PropertyMetadata(false, OnPartialUpdateChanged));

    public static readonly DependencyProperty PartialUpdateSeparateCharacterProperty =
        DependencyProperty.Register(nameof(PartialUpdateSeparateCharacter),
            typeof(char), typeof(ComboBoxWithPopupListBehavior),
            new PropertyMetadata('\0', OnPartialUpdateSeparateCharacterChanged));

    public static readonly DependencyProperty FindEmptyWordProperty = DependencyProperty.Register(
        nameof(FindEmptyWord), typeof(bool),
        typeof(ComboBoxWithPopupListBehavior), new PropertyMetadata(false, OnFindEmptyWordChanged));

    public static readonly DependencyProperty ListItemTemplateProperty = DependencyProperty.Register(
        nameof(ListItemTemplate), typeof(DataTemplate),
        typeof(ComboBoxWithPopupListBehavior), new PropertyMetadata(null, OnListItemTemplateChanged));

    /// <summary>
    /// Created once per instance and reused, so reloading the ComboBox never produces a second
    /// inner behavior.
    /// </summary>
    private readonly TextBoxWithPopupListBehavior _textBoxWithPopupListBehavior = new();

    /// <summary>
    /// Set only after the text box has been found and the behavior added. If the part is not found,
    /// the flag stays false and the next Loaded event tries again.
    /// </summary>
    private bool _alreadyLoaded;

    public FindWordDelegate FindWordFunc
    {
        get => (FindWordDelegate)GetValue(FindWordFuncProperty);
        set => SetValue(FindWordFuncProperty, value);
    }

    public bool PartialUpdate
    {
        get => (bool)GetValue(PartialUpdateProperty);
        set => SetValue(PartialUpdateProperty, value);
    }

    public char PartialUpdateSeparateCharacter
    {
        get => (char)GetValue(PartialUpdateSeparateCharacterProperty);
        set => SetValue(PartialUpdateSeparateCharacterProperty, value);
    }

    public bool FindEmptyWord
    {
        get => (bool)GetValue(FindEmptyWordProperty);
        set => SetValue(FindEmptyWordProperty, value);
    }

    public DataTemplate ListItemTemplate
    {
        get => (DataTemplate)GetValue(ListItemTemplateProperty);
        set => SetValue(ListItemTemplateProperty, value);
    }

    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.Loaded += AssociatedObjectLoaded;
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();
        AssociatedObject.Loaded -= AssociatedObjectLoaded;
    }

    private void AssociatedObjectLoaded(object sender, RoutedEventArgs e)
    {
        if (_alreadyLoaded) return;
        var associatedControl = sender as ComboBox;
        // FindName looks the part up in the ComboBox's applied template; a result that is not a
        // TextBox ends the handler without marking it loaded.
        if (associatedControl!.Template.FindName("PART_EditableTextBox", associatedControl) is not
            TextBox associatedTextBox)
            return;
        associatedTextBox.IsTabStop = associatedControl.IsTabStop;
        var behaviors = Interaction.GetBehaviors(associatedTextBox);
        // The Contains check keeps the same behavior instance from being added twice to the text
        // box's behavior collection.
        if (!behaviors.Contains(_textBoxWithPopupListBehavior)) behaviors.Add(_textBoxWithPopupListBehavior);
        _alreadyLoaded = true;
    }

    /// <summary>
    /// Only non-null delegates are forwarded. A null NewValue fails the type pattern, so clearing
    /// FindWordFunc leaves the inner behavior's last delegate in place.
    /// </summary>
    private static void OnFindWordFuncChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not ComboBoxWithPopupListBehavior behavior || e.NewValue is not FindWordDelegate findWordFunc) return;
        behavior._textBoxWithPopupListBehavior.FindWordFunc = findWordFunc;
    }

    /// <summary>
    /// bool and char values are never null, so every change of the bool and char properties reaches
    /// the inner behavior.
    /// </summary>
    private static void OnPartialUpdateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not ComboBoxWithPopupListBehavior behavior || e.NewValue is not bool partialUpdate) return;
        behavior._textBoxWithPopupListBehavior.PartialUpdate = partialUpdate;
    }

    private static void OnFindEmptyWordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not ComboBoxWithPopupListBehavior behavior || e.NewValue is not bool findEmptyWord) return;
        behavior._textBoxWithPopupListBehavior.FindEmptyWord = findEmptyWord;
    }

    /// <summary>
    /// As with FindWordFunc, setting the template to null is not forwarded.
    /// </summary>
    private static void OnListItemTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not ComboBoxWithPopupListBehavior behavior || e.NewValue is not DataTemplate template) return;
        behavior._textBoxWithPopupListBehavior.ListItemTemplate = template;
    }

    private static void
        OnPartialUpdateSeparateCharacterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not ComboBoxWithPopupListBehavior behavior || e.NewValue is not char partialUpdateSeparateCharacter)
            return;
        behavior._textBoxWithPopupListBehavior.PartialUpdateSeparateCharacter = partialUpdateSeparateCharacter;
    }
}
