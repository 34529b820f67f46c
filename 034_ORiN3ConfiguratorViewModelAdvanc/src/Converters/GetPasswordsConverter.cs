/*
 * Turns several bound PasswordBoxes into a Func that yields their passwords in binding order. The
 * boxes are captured when the binding converts. Each password is read only when the returned
 * sequence is enumerated, because Select is deferred. Conversion is one-way.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.Converters
{
    internal class GetPasswordsConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var pws = values.Cast<PasswordBox>().ToArray();
            return new Func<IEnumerable<string>>(() =>
            {
                return pws.Select(x => x.Password);
            });
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
