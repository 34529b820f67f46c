/*
 * Attached properties that make a Button's ToolTip show one text on hover or focus and another
 * text after a click. Setting InitialContent runs a callback that subscribes static handlers to
 * the Button's click, mouse and focus events. Each handler reads the attached values when its
 * event fires, so later changes to either text take effect without re-hooking. ClickedContent has
 * no callback, so setting it alone hooks nothing.
 */
using System.Windows;
using System.Windows.Controls;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.Behaviors
{
    public class TooltipBehavior : DependencyObject
    {
        /// <summary>
        /// Default is an empty string. The change callback only hooks events when the target is a
        /// Button whose ToolTip already holds a ToolTip object at the moment this value changes;
        /// otherwise nothing is attached.
        /// </summary>
        public static readonly DependencyProperty InitialContentProperty =
            DependencyProperty.RegisterAttached("InitialContent", typeof(string), typeof(TooltipBehavior),
                new PropertyMetadata(string.Empty, OnTooltipContentChanged));

        /// <summary>
        /// Read only by OnClick, at the time of each click.
        /// </summary>
        public static readonly DependencyProperty ClickedContentProperty =
            DependencyProperty.RegisterAttached("ClickedContent", typeof(string), typeof(TooltipBehavior),
                new PropertyMetadata(string.Empty));

        public static string GetInitialContent(UIElement element)
        {
            return (string)element.GetValue(InitialContentProperty);
        }

        public static void SetInitialContent(UIElement element, string value)
        {
            element.SetValue(InitialContentProperty, value);
        }

        public static string GetClickedContent(UIElement element)
        {
            return (string)element.GetValue(ClickedContentProperty);
        }

        public static void SetClickedContent(UIElement element, string value)
        {
            element.SetValue(ClickedContentProperty, value);
        }

        /// <summary>
        /// Mouse, focus and keyboard-focus events all share one open handler and one close handler.
        /// </summary>
        private static void OnTooltipContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Button button && button.ToolTip is ToolTip)
            {
                button.Click += OnClick;
                button.MouseEnter += OnPreviewToolTipOpen;
                button.GotFocus += OnPreviewToolTipOpen;
                button.GotKeyboardFocus += OnPreviewToolTipOpen;
                button.MouseLeave += OnPreviewToolTipClose;
                button.LostFocus += OnPreviewToolTipClose;
                button.LostKeyboardFocus += OnPreviewToolTipClose;
            }
        }

        /// <summary>
        /// Resets the content to the initial text, replacing any clicked text left from an earlier
        /// click.
        /// </summary>
        private static void OnPreviewToolTipOpen(object sender, RoutedEventArgs e)
        {
            if (sender is Button button && button.ToolTip is ToolTip toolTip)
            {
                toolTip.Content = GetInitialContent(button);
                toolTip.IsOpen = true;
            }
        }

        /// <summary>
        /// An open tip is closed and reopened rather than left open, and the clicked text is
        /// assigned after it opens.
        /// </summary>
        private static void OnClick(object sender, RoutedEventArgs e)
        {
            if (sender is Button button && button.ToolTip is ToolTip toolTip)
            {
                if (toolTip.IsOpen)
                {
                    toolTip.IsOpen = false;
                }

                toolTip.IsOpen = true;
                toolTip.Content = GetClickedContent(button);
            }
        }

        private static void OnPreviewToolTipClose(object sender, RoutedEventArgs e)
        {
            if (sender is Button button && button.ToolTip is ToolTip toolTip)
            {
                toolTip.IsOpen = false;
            }
        }
    }
}
