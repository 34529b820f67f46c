using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ORiN3.Configurator.ViewModel.ObjectConfiguration.ViewModels;

namespace ORiN3.Configurator.ViewModel.ObjectConfiguration.Views;

public partial class ORiN3ObjectEditorDialog : UserControl
{
    public ORiN3ObjectEditorDialog()
    {
        DataContext = CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default.GetService<ORiN3ObjectEditorDialogViewModel>();
        InitializeComponent();
    }

    private void OnKeyDown(object sender, KeyEventArgs e)
    {
        // Delete runs the remove command directly. The cast throws if DataContext is not this view
        // model, for example when GetService returned null.
        if (e.Key == Key.Delete)
            ((ORiN3ObjectEditorDialogViewModel)DataContext).RemoveCommand.Execute(null);
    }

    private void OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
        // TreeView.SelectedItem cannot be bound, so the chosen element is handed to the view model
        // here; the type and value boxes and Remove follow SelectedElement. The null that follows a
        // removal is not handed on, as OnKeyDown's Remove needs an element.
        if (e.NewValue is ORiN3ObjectEditorDialogViewModel.ObjectElement element)
        {
            ((ORiN3ObjectEditorDialogViewModel)DataContext).SelectedElement = element;
        }
    }
}
