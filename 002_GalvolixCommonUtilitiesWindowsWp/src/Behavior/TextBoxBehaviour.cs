/*
 * Provides the attached property ScrollOnTextChanged, which makes a TextBox scroll to its end
 * after every text change while it is true. The change callback subscribes TextChanged and
 * Unloaded handlers, or removes them when the value turns false. On Unloaded the handlers are
 * removed and a one-time Loaded handler is added, which subscribes them again on reload if the
 * property is still true.
 */
using System.Windows;
using System.Windows.Controls;

namespace Galvolix.CommonUtilities.Windows.Wpf.Behavior;

public class TextBoxBehaviour
{
    public static readonly DependencyProperty ScrollOnTextChangedProperty =
        DependencyProperty.RegisterAttached("ScrollOnTextChanged", typeof(bool), typeof(TextBoxBehaviour),
            new UIPropertyMetadata(false, OnScrollOnTextChanged));

    public static bool GetScrollOnTextChanged(DependencyObject dependencyObject)
    {
        return (bool)dependencyObject.GetValue(ScrollOnTextChangedProperty);
    }

    public static void SetScrollOnTextChanged(DependencyObject dependencyObject, bool value)
    {
        dependencyObject.SetValue(ScrollOnTextChangedProperty, value);
    }

    private static void OnScrollOnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Setting the property on anything other than a TextBox has no effect.
        var textBox = d as TextBox;
        if (textBox == null)
        {
            return;
        }

        bool oldValue = (bool)e.OldValue, newValue = (bool)e.NewValue;
        // Prevents a second subscription when the value is set to the value it already holds.
        if (newValue == oldValue)
        {
            return;
        }

        if (newValue)
        {
            textBox.TextChanged += OnTextBoxTextChanged;
            textBox.Unloaded += OnTextBoxUnloaded;
            return;
        }

        textBox.TextChanged -= OnTextBoxTextChanged;
        textBox.Unloaded -= OnTextBoxUnloaded;
    }

    private static void OnTextBoxUnloaded(object sender, RoutedEventArgs e)
    {
        var textBox = sender as TextBox;
        if (textBox != null)
        {
            textBox.TextChanged -= OnTextBoxTextChanged;
            textBox.Unloaded -= OnTextBoxUnloaded;
            // Removing before adding leaves at most one Loaded handler, even if Unloaded fires
            // more than once.
            textBox.Loaded -= OnTextBoxLoaded;
            textBox.Loaded += OnTextBoxLoaded;
        }
    }

    private static void OnTextBoxLoaded(object sender, RoutedEventArgs e)
    {
        var textBox = sender as TextBox;
        if (textBox == null)
        {
            return;
        }

        // All three handlers are removed first so that the re-adding below can never duplicate
        // them.
        textBox.Loaded -= OnTextBoxLoaded;
        textBox.TextChanged -= OnTextBoxTextChanged;
        textBox.Unloaded -= OnTextBoxUnloaded;
        // If the property became false while the box was unloaded, nothing is attached again here.
        if (GetScrollOnTextChanged(textBox))
        {
            textBox.TextChanged += OnTextBoxTextChanged;
            textBox.Unloaded += OnTextBoxUnloaded;
        }
    }

    private static void OnTextBoxTextChanged(object sender, TextChangedEventArgs args)
    {
        var textBox = sender as TextBox;
        // Scrolls for every change, including text set from code.
        textBox?.ScrollToEnd();
    }
}
