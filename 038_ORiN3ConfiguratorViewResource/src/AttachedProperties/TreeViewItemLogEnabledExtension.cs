/*
 * Attached bool property that hooks a TreeViewItem's MouseDoubleClick event while true. It writes
 * a trace entry naming the item by its Header, along with its logical-tree position.
 */
using Microsoft.Extensions.Logging;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ORiN3.Configurator.ViewResource.AttachedProperties
{
    public class TreeViewItemLogEnabledExtension
    {
        public static readonly DependencyProperty LogEnabledProperty = DependencyProperty.RegisterAttached(
            name: "LogEnabled",
            propertyType: typeof(bool),
            ownerType: typeof(TreeViewItemLogEnabledExtension),
            defaultMetadata: new PropertyMetadata(defaultValue: false, propertyChangedCallback: OnLogEnabledChanged));

        public static bool GetLogEnabled(DependencyObject obj) => (bool)obj.GetValue(LogEnabledProperty);

        public static void SetLogEnabled(DependencyObject obj, bool value) => obj.SetValue(LogEnabledProperty, value);

        private static void OnLogEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TreeViewItem tvi is false) { return; }

            if ((bool)e.NewValue)
            {
                tvi.MouseDoubleClick += Log;
            }
            else
            {
                tvi.MouseDoubleClick -= Log;
            }
        }

        private static void Log(object sender, MouseButtonEventArgs e)
        {
            if (sender is not TreeViewItem tvi) { return; }
            // Items that are not selected when the event reaches them write nothing and leave the
            // event unhandled.
            if (tvi.IsSelected is false) { return; }

            var tree = tvi.GetLogicalTree();
            // Header is formatted with its ToString(), so a header that is a data object shows
            // that object's text.
            UserLogger.Get().LogTrace($"TreeViewItem double clicked: [Position={string.Join('.', tree.Select(it => $"[{it}]"))}, Name={tvi.Header}]");

            e.Handled = true;
        }
    }
}
