/*
 * One-way value converter that ignores the bound value and returns the icon for the IconKind given
 * as the converter parameter.
 */
using System.Globalization;
using System.Windows.Data;

namespace ORiN3.Configurator.ViewResource.Icons;

public class IconConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		// A missing or non-IconKind parameter throws instead of giving a fallback image.
		if (!(parameter is IconKind kind))
		{
			throw new InvalidOperationException();
		}
		return IconStore.GetIcon(kind);
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotImplementedException();
	}
}
