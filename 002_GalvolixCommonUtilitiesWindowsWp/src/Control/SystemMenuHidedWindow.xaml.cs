/*
 * Dialog host window for Prism's dialog service that strips the Win32 system menu once loaded and
 * refuses to close until a dialog result other than None is set; the explicit IDialogWindow
 * members forward to the matching Window members.
 */
using Prism.Services.Dialogs;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Windows.Interop;


namespace Galvolix.CommonUtilities.Windows.Wpf.Control;

/// <summary>
/// SystemMenuHidedWindow.xaml の相互作用ロジック
/// </summary>
public partial class SystemMenuHidedWindow : Window, IDialogWindow
{
    private const int GWL_STYLE = -16;
    private const int WS_SYSMENU = 0x80000;
    public IDialogResult Result { get; set; }= new DialogResult();

    [DllImport("user32.dll", SetLastError = true)]
    static extern int GetWindowLong(IntPtr hWnd, int nIndex);
    [DllImport("user32.dll")]
    static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

    public SystemMenuHidedWindow()
    {
        InitializeComponent();
    }
    
    private void WindowLoaded(object sender, RoutedEventArgs e)
    {
        // The native handle exists only once the window has been shown, which is why this runs on
        // load rather than in the constructor.
        var hwnd = new WindowInteropHelper(this).Handle;
        // Reads the current style, clears just the WS_SYSMENU bit and writes it back, so all other
        // style bits are kept.
        SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & (~WS_SYSMENU));
    }

    private void WindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        // Any close attempt, from code or the user, is cancelled while Result.Result is still
        // ButtonResult.None, so Result must be replaced before closing.
        e.Cancel = (Result.Result == ButtonResult.None);
    }

    object? IDialogWindow.Content { get => base.Content; set => base.Content = value; }
    void IDialogWindow.Close()
    {
        base.Close();
    }

    Window? IDialogWindow.Owner { get => base.Owner; set => base.Owner = value; }

    void IDialogWindow.Show()
    {
        base.Show();
    }

    bool? IDialogWindow.ShowDialog()
    {
        return base.ShowDialog();
    }

    object? IDialogWindow.DataContext { get => base.DataContext; set => base.DataContext = value; }
    event RoutedEventHandler IDialogWindow.Loaded { add => base.Loaded += value; remove => base.Loaded -= value; }
    event EventHandler IDialogWindow.Closed { add => base.Closed += value; remove => base.Closed -= value; }
    event System.ComponentModel.CancelEventHandler IDialogWindow.Closing { add => base.Closing += value; remove => base.Closing -= value; }

    Style? IDialogWindow.Style { get => base.Style; set => base.Style = value; }
}
