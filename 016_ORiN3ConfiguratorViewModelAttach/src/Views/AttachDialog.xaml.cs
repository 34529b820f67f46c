/*
 * View for choosing an attach target, whose view model comes from Ioc.Default rather than from
 * Prism.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using ORiN3.Configurator.ViewModel.Attach.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ORiN3.Configurator.ViewModel.Attach.Views;

/// <summary>
/// アタッチ対象を選択するためのダイアログ
/// </summary>
public partial class AttachDialog : UserControl
{
    /// <summary>
    /// <see cref="AttachDialog"/> の新しいインスタンスを初期化します。
    /// </summary>
    public AttachDialog()
    {
        DataContext = Ioc.Default.GetService<AttachDialogViewModel>();
        InitializeComponent();
        // The context menu sits outside the visual tree; sharing this control's name scope lets
        // its ElementName bindings resolve, and this must follow InitializeComponent, which
        // creates the menu.
        NameScope.SetNameScope(DataGridContextMenu, NameScope.GetNameScope(this));
    }
}
