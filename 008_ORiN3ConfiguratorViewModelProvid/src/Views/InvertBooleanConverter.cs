using System.Globalization;
using System.Windows.Data;

namespace ORiN3.Configurator.ViewModel.ProviderConfiguration.Views;

/// <summary>
/// Shows a flag as its opposite ("Installed only" is the inverse of the view model's IncludeNotInstalled).
/// </summary>
public sealed class InvertBooleanConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool b ? !b : Binding.DoNothing;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value is bool b ? !b : Binding.DoNothing;
}
