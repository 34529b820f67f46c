/*
 * Keeps a TextBox's text matching a regular expression. It remembers the last text that matched,
 * and when an edit produces text that does not match, it restores that text and puts the caret at
 * its end. The default pattern accepts one to six digits.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Galvolix.CommonUtilities.Windows.Wpf.Behavior;

public class PatternedTextBoxBehavior : Microsoft.Xaml.Behaviors.Behavior<TextBox>
{
    public static readonly DependencyProperty PatternProperty =
        DependencyProperty.Register(nameof(Pattern), typeof(string), typeof(PatternedTextBoxBehavior),
            new PropertyMetadata("^[0-9]{1,6}$"));

    private string _previewText = string.Empty;

    public string Pattern
    {
        get => (string)GetValue(PatternProperty);
        set => SetValue(PatternProperty, value);
    }

    protected override void OnAttached()
    {
        // The starting text is accepted without checking and becomes the first value to fall back
        // to.
        _previewText = AssociatedObject.Text;
        AssociatedObject.TextChanged += OnTextChanged;
        base.OnAttached();
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();
        AssociatedObject.TextChanged -= OnTextChanged;
    }

    private void OnTextChanged(object? sender, TextChangedEventArgs e)
    {
        // With the default pattern, typing a seventh digit into "123456" fails the match, so the
        // box returns to "123456" with the caret at 6. An emptied box also fails and is refilled.
        if (Regex.IsMatch(AssociatedObject.Text, Pattern) == false)
        {
            e.Handled = true;
            AssociatedObject.Text = _previewText;
            AssociatedObject.Select(_previewText.Length, 0);
        }
        else
        {
            _previewText = AssociatedObject.Text;
        }
    }
}
