/*
 * Attached bool property for Window that, while true, writes trace entries when the window is
 * loaded and when it is closed, each giving the window's logical-tree position and title. Both
 * handlers pass through one method that takes the message text.
 */
using Microsoft.Extensions.Logging;
using System.Linq;
using System.Windows;

namespace ORiN3.Configurator.ViewResource.AttachedProperties
{
    public class WindowLogEnabledExtension
    {
        public static readonly DependencyProperty LogEnabledProperty = DependencyProperty.RegisterAttached(
            name: "LogEnabled",
            propertyType: typeof(bool),
            ownerType: typeof(WindowLogEnabledExtension),
            defaultMetadata: new PropertyMetadata(defaultValue: false, propertyChangedCallback: OnLogEnabledChanged));

        public static bool GetLogEnabled(DependencyObject obj) => (bool)obj.GetValue(LogEnabledProperty);

        public static void SetLogEnabled(DependencyObject obj, bool value) => obj.SetValue(LogEnabledProperty, value);

        private static void OnLogEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only Window targets are wired; on other elements the property just stores its value.
            if (d is Window w is false) { return; }

            if ((bool)e.NewValue)
            {
                // Loaded, rather than a shown event, triggers the opened entry, so it is written
                // once the window's elements are laid out and ready.
                w.Loaded += LogOpened;
                w.Closed += LogClosed;
            }
            else
            {
                w.Loaded -= LogOpened;
                w.Closed -= LogClosed;
            }
        }

        private static void LogOpened(object sender, System.EventArgs e) => Log(sender, e, "Window opened");

        private static void LogClosed(object sender, System.EventArgs e) => Log(sender, e, "Window closed");

        private static void Log(object sender, System.EventArgs e, string message)
        {
            if (sender is not Window w) { return; }

            var tree = w.GetLogicalTree();
            UserLogger.Get().LogTrace($"{message}: [Position={string.Join('.', tree.Select(it => $"[{it}]"))}, Name={w.Title}]");
        }
    }
}
