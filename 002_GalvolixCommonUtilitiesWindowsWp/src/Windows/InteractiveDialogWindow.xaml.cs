/*
 * WPF window that Prism's dialog service can host. It implements IDialogWindow by forwarding each
 * explicitly implemented member, including adding and removing Loaded, Closed and Closing
 * handlers, to the matching Window member, so callers working through the interface get ordinary
 * Window behaviour.
 */
#pragma warning disable IDE0005
using Microsoft.Xaml.Behaviors;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Galvolix.CommonUtilities.Windows.Wpf.Windows;

/// <summary>
/// InteractiveDialogWindow.xaml の相互作用ロジック
/// </summary>
public partial class InteractiveDialogWindow : Window, IDialogWindow
{
    public InteractiveDialogWindow()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Starts as an empty DialogResult so Result is non-null before anything assigns it; the public
    /// setter lets callers replace it.
    /// </summary>
    public IDialogResult Result { get; set; } = new DialogResult();

    object? IDialogWindow.Content
    {
        get => base.Content;
        set => base.Content = value;
    }

    void IDialogWindow.Close()
    {
        base.Close();
    }

    Window? IDialogWindow.Owner
    {
        get => base.Owner;
        set => base.Owner = value;
    }


    void IDialogWindow.Show()
    {
        base.Show();
    }

    bool? IDialogWindow.ShowDialog()
    {
        return base.ShowDialog();
    }

    object? IDialogWindow.DataContext
    {
        get => base.DataContext;
        set => base.DataContext = value;
    }

    event RoutedEventHandler IDialogWindow.Loaded
    {
        add => base.Loaded += value;
        remove => base.Loaded -= value;
    }

    event EventHandler? IDialogWindow.Closed
    {
        add => base.Closed += value;
        remove => base.Closed -= value;
    }

    event CancelEventHandler? IDialogWindow.Closing
    {
        add => base.Closing += value;
        remove => base.Closing -= value;
    }

    Style IDialogWindow.Style
    {
        get => base.Style;
        set => base.Style = value;
    }
}
