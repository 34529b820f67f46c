/*
 * Turns a bound PasswordBox into a Func<string> that reads its Password only when invoked, so the
 * receiver gets the text current at call time. The bound value must be a PasswordBox; conversion
 * is one-way.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.Converters
{
    internal class GetPasswordConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var pw = (PasswordBox)value;
            return new Func<string>(() =>
            {
                return pw.Password;
            });
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
