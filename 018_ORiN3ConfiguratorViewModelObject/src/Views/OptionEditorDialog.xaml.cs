/*
 * Sets the option editor's view model as its DataContext, then lets the data grid's context menu
 * share the control's names.
 */
using System.Windows;
using ORiN3.Configurator.ViewModel.ObjectConfiguration.ViewModels;
using UserControl = System.Windows.Controls.UserControl;

namespace ORiN3.Configurator.ViewModel.ObjectConfiguration.Views;

public partial class OptionEditorDialog : UserControl
{
    public OptionEditorDialog()
    {
        DataContext = CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default.GetService<OptionEditorDialogViewModel>();
        InitializeComponent();
        // Sharing the name scope lets ElementName references inside the detached context menu
        // resolve against names in this control.
        NameScope.SetNameScope(DataGridContextMenu, NameScope.GetNameScope(this));
    }
}
