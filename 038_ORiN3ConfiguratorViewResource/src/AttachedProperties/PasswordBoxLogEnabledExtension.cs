/*
 * Trace logs that a PasswordBox's content changed while it had focus. GotFocus stores the current
 * password, and LostFocus compares against it and writes a log line with the control's position
 * and name when they differ. The password itself is not included in the message.
 */
using Microsoft.Extensions.Logging;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ORiN3.Configurator.ViewResource.AttachedProperties
{
    public static class PasswordBoxLogEnabledExtension
    {
        /// <summary>
        /// One value is shared by every PasswordBox this class is attached to, and each GotFocus
        /// overwrites it. LostFocus compares against whatever the latest GotFocus stored.
        /// </summary>
        private static string _text = string.Empty;

        public static readonly DependencyProperty LogEnabledProperty = DependencyProperty.RegisterAttached(
            name: "LogEnabled",
            propertyType: typeof(bool),
            ownerType: typeof(PasswordBoxLogEnabledExtension),
            defaultMetadata: new PropertyMetadata(defaultValue: false, propertyChangedCallback: OnLogEnabledChanged));

        public static bool GetLogEnabled(DependencyObject obj) => (bool)obj.GetValue(LogEnabledProperty);

        public static void SetLogEnabled(DependencyObject obj, bool value) => obj.SetValue(LogEnabledProperty, value);

        private static void OnLogEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PasswordBox pb is false) { return; }

            if ((bool)e.NewValue)
            {
                pb.GotFocus += CaptureValue;
                pb.LostFocus += LogIfValueChanged;
            }
            else
            {
                pb.GotFocus -= CaptureValue;
                pb.LostFocus -= LogIfValueChanged;
            }
        }

        private static void CaptureValue(object sender, System.EventArgs e)
        {
            if (sender is not PasswordBox pb) { return; }

            _text = pb.Password;
        }

        private static void LogIfValueChanged(object sender, System.EventArgs e)
        {
            if (sender is not PasswordBox pb) { return; }

            // An unchanged value, including focus leaving without edits, writes nothing.
            if (_text == pb.Password) { return; }

            var tree = pb.GetLogicalTree();
            UserLogger.Get().LogTrace("PasswordBox Text changed: [Position=" + string.Join('.', tree.Select(it => $"[{it}]")) + ", Name=" + pb.Name);
        }
    }
}
