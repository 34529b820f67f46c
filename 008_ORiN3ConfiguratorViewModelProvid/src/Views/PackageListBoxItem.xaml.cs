/*
 * Code-behind for a package row; it only loads its XAML and sets no data context itself.
 */
using System.Windows.Controls;

namespace ORiN3.Configurator.ViewModel.ProviderConfiguration.Views;

public partial class PackageListBoxItem : UserControl
{
    public PackageListBoxItem()
    {
        InitializeComponent();
    }
}
