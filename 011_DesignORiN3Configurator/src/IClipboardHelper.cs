namespace Design.ORiN3.Configurator
{
    /// <summary>
    /// Puts text on the clipboard; false when the clipboard could not be written.
    /// </summary>
    public interface IClipboardHelper
    {
        bool SetText(string text);
    }
}
