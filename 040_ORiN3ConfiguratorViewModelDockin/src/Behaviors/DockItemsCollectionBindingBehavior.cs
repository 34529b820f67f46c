/*
 * Maps docking view models to the WPF panels that show them, as a behavior built on a shared
 * docking base type. The three overridden properties keep their values in dependency properties
 * inherited from that base, so bindings can supply the view-model collection, the selected item
 * and the z-order. CreateDockItem is the single place where a view model's runtime type picks a
 * panel class. A view model that matches no listed type gets no panel, only null.
 */
using System.Collections.ObjectModel;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.Behaviors;
using DevZest.Windows.Docking;
using ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels;
using ORiN3.Configurator.ViewModel.ConfiguratorLog.Views;
using ORiN3.Configurator.ViewModel.Home.ViewModels;
using ORiN3.Configurator.ViewModel.Home.Views;
using ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels;
using ORiN3.Configurator.ViewModel.ObjectEditor.Views;
using ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels;
using ORiN3.Configurator.ViewModel.ObjectExplorer.Views;
using ORiN3.Configurator.ViewModel.Monitor.ViewModels;
using ORiN3.Configurator.ViewModel.Monitor.Views;

namespace ORiN3.Configurator.ViewModel.Docking.Behaviors
{
    public class DockItemsCollectionBindingBehavior : DockItemsCollectionBindingBehaviorBase
    {
        /// <summary>
        /// The getter casts whatever the dependency property holds, so a stored value that is not
        /// an ObservableCollection of IDockItemViewModel throws InvalidCastException on read.
        /// </summary>
        public override ObservableCollection<IDockItemViewModel> DockItemViewModels
        {
            get => (ObservableCollection<IDockItemViewModel>)this.GetValue(DockItemsProperty);
            set => this.SetValue(DockItemsProperty, value);
        }

        public override IDockItemViewModel SelectedItem
        {
            // Same cast-on-read pattern as the collection property: a wrong type in
            // SelectedItemProperty fails when read, not when set.
            get => (IDockItemViewModel)this.GetValue(SelectedItemProperty);
            set => this.SetValue(SelectedItemProperty, value);
        }

        public override DockTreeZOrder DockTreeZOrder
        {
            get => (DockTreeZOrder)this.GetValue(DockTreeZOrderProperty);
            set => this.SetValue(DockTreeZOrderProperty, value);
        }

        /// <summary>
        /// Tests the runtime type against each view model type in a fixed order, and the first
        /// match wins, so a subclass of an earlier-listed view model would get the earlier panel.
        /// Each call builds a new panel instance. For example, a VariableMonitorPanelViewModel
        /// fails the first eleven checks and matches the twelfth, producing a new
        /// VariableMonitorPanel. Adding a panel type means adding a branch here.
        /// </summary>
        protected override DockItem? CreateDockItem(IDockItemViewModel dockItemViewModel)
        {
            // Stays null when nothing matches, including a null argument, because an "is" test is
            // false for null.
            DockItem? dockItem = null;
            if (dockItemViewModel is HomePanelViewModel)
            {
                dockItem = new HomePanel();
            }
            else if (dockItemViewModel is ObjectExplorerPanelViewModel)
            {
                dockItem = new ObjectExplorerPanel();
            }
            else if (dockItemViewModel is RemoteEngineSettingPanelViewModel)
            {
                dockItem = new RemoteEngineSettingPanel();
            }
            else if (dockItemViewModel is RootObjectSettingPanelViewModel)
            {
                dockItem = new RootObjectSettingPanel();
            }
            else if (dockItemViewModel is ControllerSettingPanelViewModel)
            {
                dockItem = new ControllerSettingPanel();
            }
            else if (dockItemViewModel is ModuleSettingPanelViewModel)
            {
                dockItem = new ModuleSettingPanel();
            }
            else if (dockItemViewModel is VariableSettingPanelViewModel)
            {
                dockItem = new VariableSettingPanel();
            }
            else if (dockItemViewModel is EventSettingPanelViewModel)
            {
                dockItem = new EventSettingPanel();
            }
            else if (dockItemViewModel is FileSettingPanelViewModel)
            {
                dockItem = new FileSettingPanel();
            }
            else if (dockItemViewModel is JobSettingPanelViewModel)
            {
                dockItem = new JobSettingPanel();
            }
            else if (dockItemViewModel is StreamSettingPanelViewModel)
            {
                dockItem = new StreamSettingPanel();
            }
            else if (dockItemViewModel is VariableMonitorPanelViewModel)
            {
                dockItem = new VariableMonitorPanel();
            }
            else if (dockItemViewModel is EngineLogPanelViewModel)
            {
                dockItem = new EngineLogPanel();
            }
            else if (dockItemViewModel is ProviderLogPanelViewModel)
            {
                dockItem = new ProviderLogPanel();
            }

            // Callers must handle null, the result for any unlisted view model type.
            return dockItem;
        }
    }
}
