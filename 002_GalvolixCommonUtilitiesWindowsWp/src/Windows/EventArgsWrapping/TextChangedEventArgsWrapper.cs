using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace Galvolix.CommonUtilities.Windows.Wpf.Windows.EventArgsWrapping;

/// <summary>
/// Turns the TextChangedEventArgs of a text box into its current text, so a command bound to
/// the TextChanged event receives the text.
/// </summary>
public class TextChangedEventArgsWrapper : IValueConverter
{
    public object? Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is TextChangedEventArgs args)
        {
            return (args.Source as TextBox ?? args.OriginalSource as TextBox)?.Text;
        }
        return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotSupportedException();
}
