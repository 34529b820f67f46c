/*
 * Sets the dictionary editor's view model as its DataContext, then lets the data grid's context
 * menu share the control's names.
 */
using System.Windows;
using ORiN3.Configurator.ViewModel.ObjectConfiguration.ViewModels;
using UserControl = System.Windows.Controls.UserControl;

namespace ORiN3.Configurator.ViewModel.ObjectConfiguration.Views;

public partial class DictionaryEditorDialog : UserControl
{
    public DictionaryEditorDialog()
    {
        DataContext = CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default.GetService<DictionaryEditorDialogViewModel>();
        InitializeComponent();

        // A ContextMenu sits outside the control's element tree, so its ElementName references
        // find names here only through this shared scope.
        NameScope.SetNameScope(DataGridContextMenu, NameScope.GetNameScope(this));
    }
}
