/*
 * Puts text on the WPF clipboard, retrying when an attempt throws.
 */
using Design.ORiN3.Configurator;

namespace ORiN3.Configurator;

/// <summary>
/// クリップボードとテキストのやりとりをするクラス
/// </summary>
internal class ClipboardHelper : IClipboardHelper
{
    /// <inheritdoc/>
    public bool SetText(string text)
    {
        // There are three attempts with no pause between them, and any exception is swallowed;
        // false is returned only when all three throw.
        for (int tryCount = 0; tryCount < 3; tryCount++)
        {
            try
            {
                System.Windows.Clipboard.SetText(text);
                return true;
            }
            catch
            {
                continue;
            }
        }

        return false;
    }
}
