using System.Globalization;
using System.IO;
using System.Windows.Data;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.Views;

/// <summary>
/// Shows the bytes of a stream (the file panel's DataStream) as hex, 16 bytes a line, for example "00 1A FF".
/// </summary>
public sealed class StreamToHexTextConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not Stream stream)
        {
            return string.Empty;
        }

        using var bytes = new MemoryStream();
        stream.Position = 0;
        stream.CopyTo(bytes);
        return string.Join(Environment.NewLine, bytes.ToArray().Chunk(16).Select(line => BitConverter.ToString(line).Replace('-', ' ')));
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
}
