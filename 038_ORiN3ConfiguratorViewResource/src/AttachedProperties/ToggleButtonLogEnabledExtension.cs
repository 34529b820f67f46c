/*
 * Attached bool property that hooks a ToggleButton's Click event while true and logs its
 * logical-tree position, name and checked state on each click.
 */
using Microsoft.Extensions.Logging;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace ORiN3.Configurator.ViewResource.AttachedProperties
{
    public class ToggleButtonLogEnabledExtension
    {
        public static readonly DependencyProperty LogEnabledProperty = DependencyProperty.RegisterAttached(
            name: "LogEnabled",
            propertyType: typeof(bool),
            ownerType: typeof(ToggleButtonLogEnabledExtension),
            defaultMetadata: new PropertyMetadata(defaultValue: false, propertyChangedCallback: OnLogEnabledChanged));

        public static bool GetLogEnabled(DependencyObject obj) => (bool)obj.GetValue(LogEnabledProperty);

        public static void SetLogEnabled(DependencyObject obj, bool value) => obj.SetValue(LogEnabledProperty, value);

        private static void OnLogEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Targets that are not a ToggleButton are ignored; since ToggleButton is the base of
            // CheckBox and RadioButton, those controls qualify too.
            if (d is ToggleButton tb is false) { return; }

            if ((bool)e.NewValue)
            {
                tb.Click += Log;
            }
            else
            {
                tb.Click -= Log;
            }
        }

        private static void Log(object sender, System.EventArgs e)
        {
            if (sender is not ToggleButton tb) { return; }

            var tree = tb.GetLogicalTree();
            // Click is raised after OnToggle has updated the state, so IsChecked shows the value
            // after the click, for example True right after checking an unchecked box.
            UserLogger.Get().LogTrace($"ToggleButton clicked: [Position={string.Join('.', tree.Select(it => $"[{it}]"))}, Name={tb.Name}], IsChecked={tb.IsChecked}");
        }
    }
}
