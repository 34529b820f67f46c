using Prism.Services.Dialogs;
using System.Windows;
using System.Windows.Data;

namespace Galvolix.CommonUtilities.Windows.Wpf.ModalDialog;

/// <summary>
/// The window that hosts modal Prism dialogs: sized to its content, centred on its owner,
/// titled by the dialog's Title.
/// </summary>
public class ModalWindow : Window, IDialogWindow
{
    public ModalWindow()
    {
        SizeToContent = SizeToContent.WidthAndHeight;
        WindowStartupLocation = WindowStartupLocation.CenterOwner;
        ShowInTaskbar = false;
        ResizeMode = ResizeMode.NoResize;
        SetBinding(TitleProperty, new Binding(nameof(IDialogAware.Title)));
    }

    /// <summary>
    /// Starts with an empty result, so a window closed without the dialog setting one still
    /// returns a non-null result.
    /// </summary>
    public IDialogResult Result { get; set; } = new DialogResult();
}
