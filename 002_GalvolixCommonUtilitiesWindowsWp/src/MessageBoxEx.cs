/*
 * Passes each overload's arguments unchanged to System.Windows.MessageBox.Show and returns its
 * result, giving owned and unowned message boxes one class and method name.
 */
#pragma warning disable IDE0005
using System.Windows;

namespace Galvolix.CommonUtilities.Windows.Wpf;

/// <summary>
/// Shows message boxes, with or without an owner window.
/// </summary>
public static class MessageBoxEx
{
    public static MessageBoxResult Show(string messageBoxText)
        => System.Windows.MessageBox.Show(messageBoxText);

    /// <summary>
    /// The overloads that take an owner make the box modal to that window.
    /// </summary>
    public static MessageBoxResult Show(Window owner, string messageBoxText)
        => System.Windows.MessageBox.Show(owner, messageBoxText);

    public static MessageBoxResult Show(string messageBoxText, string caption)
        => System.Windows.MessageBox.Show(messageBoxText, caption);

    public static MessageBoxResult Show(Window owner, string messageBoxText, string caption)
        => System.Windows.MessageBox.Show(owner, messageBoxText, caption);

    /// <summary>
    /// The button argument sets which buttons appear, and the icon argument sets the image. The
    /// result names the button the user chose.
    /// </summary>
    public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        => System.Windows.MessageBox.Show(messageBoxText, caption, button, icon);

    public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        => System.Windows.MessageBox.Show(owner, messageBoxText, caption, button, icon);

    /// <summary>
    /// The defaultResult argument names the button that the box returns by default.
    /// </summary>
    public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        => System.Windows.MessageBox.Show(messageBoxText, caption, button, icon, defaultResult);

    public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        => System.Windows.MessageBox.Show(owner, messageBoxText, caption, button, icon, defaultResult);

    public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options)
        => System.Windows.MessageBox.Show(messageBoxText, caption, button, icon, defaultResult, options);

    public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options)
        => System.Windows.MessageBox.Show(owner, messageBoxText, caption, button, icon, defaultResult, options);
}
