/*
 * Trace logs edits to a TextBox, judged at focus boundaries. GotFocus saves the text, and
 * LostFocus writes the position, name and new text only when the text differs from what was saved.
 */
using Microsoft.Extensions.Logging;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ORiN3.Configurator.ViewResource.AttachedProperties
{
    public static class TextBoxLogEnabledExtension
    {
        /// <summary>
        /// A single value shared by every TextBox using this property; each GotFocus replaces it,
        /// so the comparison uses whatever the most recent GotFocus stored.
        /// </summary>
        private static string _text = string.Empty;

        public static readonly DependencyProperty LogEnabledProperty = DependencyProperty.RegisterAttached(
            name: "LogEnabled",
            propertyType: typeof(bool),
            ownerType: typeof(TextBoxLogEnabledExtension),
            defaultMetadata: new PropertyMetadata(defaultValue: false, propertyChangedCallback: OnLogEnabledChanged));

        public static bool GetLogEnabled(DependencyObject obj) => (bool)obj.GetValue(LogEnabledProperty);

        public static void SetLogEnabled(DependencyObject obj, bool value) => obj.SetValue(LogEnabledProperty, value);

        private static void OnLogEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TextBox tb is false) { return; }

            if ((bool)e.NewValue)
            {
                tb.GotFocus += CaptureValue;
                tb.LostFocus += LogIfValueChanged;
            }
            else
            {
                tb.GotFocus -= CaptureValue;
                tb.LostFocus -= LogIfValueChanged;
            }
        }

        private static void CaptureValue(object sender, System.EventArgs e)
        {
            if (sender is not TextBox tb) { return; }

            _text = tb.Text;
        }

        private static void LogIfValueChanged(object sender, System.EventArgs e)
        {
            if (sender is not TextBox tb) { return; }

            // String equality is ordinal, so typing and then restoring the original text logs
            // nothing, while a change of letter case does log.
            if (_text == tb.Text) { return; }

            var tree = tb.GetLogicalTree();
            UserLogger.Get().LogTrace($"TextBox Text changed: [Position={string.Join('.', tree.Select(it => $"[{it}]"))}, Name={tb.Name}, Text={tb.Text}]");
        }
    }
}
