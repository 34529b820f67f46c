/*
 * Trace logs a RadioButton whose checked state differs between gaining and losing focus. GotFocus
 * records IsChecked, and LostFocus compares and writes the position, name and new state.
 */
using Microsoft.Extensions.Logging;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ORiN3.Configurator.ViewResource.AttachedProperties
{
    public static class RadioButtonLogEnabledExtension
    {
        /// <summary>
        /// Shared by all RadioButtons using this property, so LostFocus compares against the value
        /// from whichever RadioButton last raised GotFocus.
        /// </summary>
        private static bool _isChecked;

        public static readonly DependencyProperty LogEnabledProperty = DependencyProperty.RegisterAttached(
            name: "LogEnabled",
            propertyType: typeof(bool),
            ownerType: typeof(RadioButtonLogEnabledExtension),
            defaultMetadata: new PropertyMetadata(defaultValue: false, propertyChangedCallback: OnLogEnabledChanged));

        public static bool GetLogEnabled(DependencyObject obj) => (bool)obj.GetValue(LogEnabledProperty);

        public static void SetLogEnabled(DependencyObject obj, bool value) => obj.SetValue(LogEnabledProperty, value);

        private static void OnLogEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RadioButton rb is false) { return; }

            if ((bool)e.NewValue)
            {
                rb.GotFocus += CaptureValue;
                rb.LostFocus += LogIfValueChanged;
            }
            else
            {
                rb.GotFocus -= CaptureValue;
                rb.LostFocus -= LogIfValueChanged;
            }
        }

        private static void CaptureValue(object sender, System.EventArgs e)
        {
            if (sender is not RadioButton rb) { return; }

            // A null (indeterminate) state is stored as false.
            _isChecked = rb.IsChecked.GetValueOrDefault();
        }

        private static void LogIfValueChanged(object sender, System.EventArgs e)
        {
            if (sender is not RadioButton rb) { return; }

            // This compares a bool to a nullable bool, so a null IsChecked never equals the stored
            // value and is logged. For example, stored false and now true logs IsChecked=True.
            if (_isChecked == rb.IsChecked) { return; }

            var tree = rb.GetLogicalTree();
            UserLogger.Get().LogTrace($"RadioButton IsChecked changed: [Position={string.Join('.', tree.Select(it => $"[{it}]"))}, Name={rb.Name}, IsChecked={rb.IsChecked}]");
        }
    }
}
