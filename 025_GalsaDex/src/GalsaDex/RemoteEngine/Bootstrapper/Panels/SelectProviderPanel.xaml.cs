/*
 * Code-behind for the provider selection panel, plus a view model holding a tree of provider
 * items. The first tree entry is the root, and its children are the providers. The count and the
 * checked selection are computed from those children on each read.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;

namespace GalsaDex.RemoteEngine.Bootstrapper.Panels
{
    /// <summary>
    /// Interaction logic for SelectProviderPanel.xaml
    /// </summary>
    public partial class SelectProviderPanel : UserControl
    {
        public SelectProviderPanel()
        {
            InitializeComponent();
        }
    }

    internal class SelectProviderPanelViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        public ObservableCollection<TreeItemViewModel> TreeData { get; } = new ObservableCollection<TreeItemViewModel>();
        /// <summary>
        /// First() throws InvalidOperationException when TreeData is empty, so at least one item
        /// must be added before reading ProviderRoot, ProviderCount or SelectedProviders.
        /// </summary>
        public TreeItemViewModel ProviderRoot => TreeData.First();
        public int ProviderCount => ProviderRoot.Children.Count;
        /// <summary>
        /// Only children whose IsChecked is true are selected; both null and false are left out.
        /// </summary>
        public TreeItemViewModel[] SelectedProviders => ProviderRoot.Children.Where(x => x.IsChecked is not null && x.IsChecked.Value).ToArray();

        public SelectProviderPanelViewModel()
        {
        }
    }
}
