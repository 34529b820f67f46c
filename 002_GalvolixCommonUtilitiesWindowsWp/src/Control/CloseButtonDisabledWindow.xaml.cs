/*
 * A Prism dialog host window that removes the Close command from its system menu once loaded, and
 * cancels every close attempt while Result still holds ButtonResult.None. The explicit
 * IDialogWindow members forward each property, method and event straight to the matching Window
 * member. A caller must therefore set Result to another button result before calling Close, or the
 * window stays open.
 */
using Prism.Services.Dialogs;
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.ComponentModel;

namespace Galvolix.CommonUtilities.Windows.Wpf.Control;

public partial class CloseButtonDisabledWindow : System.Windows.Window, IDialogWindow
{
    public IDialogResult Result { get; set; } = new DialogResult();

    /// <summary>
    /// SC_CLOSE is the Win32 system-menu command id for Close, and MF_BYCOMMAND makes RemoveMenu
    /// read uPosition as that command id rather than as a menu position.
    /// </summary>
    const int SC_CLOSE = 0xF060;
    const int MF_BYCOMMAND = 0x00000000;

    [DllImport("user32.dll")]
    private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

    [DllImport("user32.dll")]
    private static extern bool RemoveMenu(IntPtr hMenu, uint uPosition, uint uFlags);

    public CloseButtonDisabledWindow()
    {
        InitializeComponent();
    }

    private void WindowLoaded(object sender, System.Windows.RoutedEventArgs e)
    {
        // This runs in Loaded because the window handle is not yet valid in the constructor.
        // Passing false to GetSystemMenu returns the window's own menu copy, and removing SC_CLOSE
        // from it also disables the title-bar close button.
        RemoveMenu(GetSystemMenu(new WindowInteropHelper(this).Handle, false), SC_CLOSE, MF_BYCOMMAND);
    }

    // ここで制御されていないので、閉じる場合は Close メソッドを使わなければならない。
    private void WindowClosing(object sender, CancelEventArgs e)
    {
        // Cancel stays true until Result is replaced with a result other than None.
        e.Cancel = Result.Result == ButtonResult.None;
    }

    /// <summary>
    /// Every explicit IDialogWindow member below delegates to the base Window, so Prism drives this
    /// window exactly as a plain Window.
    /// </summary>
    object IDialogWindow.Content
    {
        get
        {
            return this.Content;
        }
        set
        {
            this.Content = value;
        }
    }

    void IDialogWindow.Close()
    {
        this.Close();
    }

    System.Windows.Window IDialogWindow.Owner
    {
        get
        {
            return this.Owner;
        }
        set
        {
            this.Owner = value;
        }
    }

    void IDialogWindow.Show()
    {
        this.Show();
    }

    bool? IDialogWindow.ShowDialog()
    {
        return this.ShowDialog();
    }

    object IDialogWindow.DataContext
    {
        get
        {
            return this.DataContext;
        }
        set
        {
            this.DataContext = value;
        }
    }

    event System.Windows.RoutedEventHandler IDialogWindow.Loaded
    {
        add
        {
            this.Loaded += value;
        }
        remove
        {
            this.Loaded -= value;

        }
    }

    event EventHandler IDialogWindow.Closed
    {
        add
        {
            this.Closed += value;
        }
        remove
        {
            this.Closed -= value;

        }
    }

    event CancelEventHandler IDialogWindow.Closing
    {
        add
        {
            this.Closing += value;
        }
        remove
        {
            this.Closing -= value;

        }
    }

    System.Windows.Style IDialogWindow.Style
    {
        get
        {
            return this.Style;
        }
        set
        {
            this.Style = value;
        }
    }
}
