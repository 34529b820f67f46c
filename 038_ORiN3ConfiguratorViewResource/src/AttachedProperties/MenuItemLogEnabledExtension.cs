/*
 * Attached bool property that, when set on a MenuItem, subscribes a handler to its Click event and
 * writes the item's logical-tree position and name as a trace entry; clearing the property removes
 * the handler.
 */
using Microsoft.Extensions.Logging;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ORiN3.Configurator.ViewResource.AttachedProperties
{
    public class MenuItemLogEnabledExtension
    {
        public static readonly DependencyProperty LogEnabledProperty = DependencyProperty.RegisterAttached(
            name: "LogEnabled",
            propertyType: typeof(bool),
            ownerType: typeof(MenuItemLogEnabledExtension),
            defaultMetadata: new PropertyMetadata(defaultValue: false, propertyChangedCallback: OnLogEnabledChanged));

        public static bool GetLogEnabled(DependencyObject obj) => (bool)obj.GetValue(LogEnabledProperty);

        public static void SetLogEnabled(DependencyObject obj, bool value) => obj.SetValue(LogEnabledProperty, value);

        private static void OnLogEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuItem mi is false) { return; }
            // Items with Control children in the logical tree get no handler on either enable or
            // disable. The check runs only when the property changes, so children added later are
            // not considered.
            if (LogicalTreeHelper.GetChildren(mi).OfType<Control>().Any()) { return; }

            if ((bool)e.NewValue)
            {
                mi.Click += Log;
            }
            else
            {
                mi.Click -= Log;
            }
        }

        private static void Log(object sender, System.EventArgs e)
        {
            if (sender is not MenuItem mi) { return; }

            var tree = mi.GetLogicalTree();
            UserLogger.Get().LogTrace($"MenuItem clicked: [Position={string.Join('.', tree.Select(it => $"[{it}]"))}, Name={mi.Name}]");
        }
    }
}
