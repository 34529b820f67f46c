using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace Galvolix.CommonUtilities.Windows.Wpf.CheckBoxDialog;


/// <summary>
/// <see cref="MessageBoxImage"/>を<see cref="BitmapSource"/>に変換する
/// </summary>
public static class MessageBoxImageConverter
{
    /// <summary>
    /// <see cref="MessageBoxImage"/>から<see cref="BitmapSource"/>に変換する
    /// </summary>
    /// <param name="messageBoxImage"></param>
    public static BitmapSource GetBitmapSource(MessageBoxImage messageBoxImage)
    {
        // Values without a matching system icon, such as None, fall back to Information.
        Icon icon = messageBoxImage switch
        {
            // Error を返却
            MessageBoxImage.Error => SystemIcons.Error,
            // Information を返却
            MessageBoxImage.Information => SystemIcons.Information,
            // Question を返却
            MessageBoxImage.Question => SystemIcons.Question,
            // Warning を返却
            MessageBoxImage.Warning => SystemIcons.Warning,
            // デフォルトで Information を返却
            _ => SystemIcons.Information
        };

        // Copies the system icon into a WPF bitmap at its native size.
        return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
    }
}
