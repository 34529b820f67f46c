/*
 * Lets XAML turn on trace logging for a LinkText through an attached bool property. Turning it on
 * subscribes a handler to MouseLeftButtonDown, and turning it off unsubscribes it. On each press
 * the handler writes the control's logical-tree position, root first, and its name to the user
 * logger.
 */
using Galvolix.CommonUtilities.Windows.Wpf.Control;
using Microsoft.Extensions.Logging;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ORiN3.Configurator.ViewResource.AttachedProperties
{
    public class LinkTextLogEnabledExtension
    {
        public static readonly DependencyProperty LogEnabledProperty = DependencyProperty.RegisterAttached(
            name: "LogEnabled",
            propertyType: typeof(bool),
            ownerType: typeof(LinkTextLogEnabledExtension),
            defaultMetadata: new PropertyMetadata(defaultValue: false, propertyChangedCallback: OnLogEnabledChanged));

        public static bool GetLogEnabled(DependencyObject obj) => (bool)obj.GetValue(LogEnabledProperty);

        public static void SetLogEnabled(DependencyObject obj, bool value) => obj.SetValue(LogEnabledProperty, value);

        private static void OnLogEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Any other element type is ignored, so setting the property on it has no effect.
            if (d is LinkText lt is false) { return; }

            if ((bool)e.NewValue)
            {
                lt.MouseLeftButtonDown += Log;
            }
            else
            {
                lt.MouseLeftButtonDown -= Log;
            }
        }

        private static void Log(object sender, System.EventArgs e)
        {
            if (sender is not LinkText lt) { return; }

            var tree = lt.GetLogicalTree();
            // A link with no name is identified by its displayed text instead.
            var name = string.IsNullOrEmpty(lt.Name) ? lt.Text : lt.Name;
            UserLogger.Get().LogTrace($"LinkText clicked: [Position={string.Join('.', tree.Select(it => $"[{it}]"))}, Name={name}]");
        }
    }
}
