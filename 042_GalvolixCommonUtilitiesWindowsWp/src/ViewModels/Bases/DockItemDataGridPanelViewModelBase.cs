/*
 * Adds column-width persistence to a dockable panel view model. When the bound DataGrid loads, its
 * column widths are either captured into the dock state or restored from it. When the grid
 * unloads, the current widths are written back. The loaded flag links the two commands, so unload
 * writes nothing unless load ran first.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Messages;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Data;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.ViewModels.Bases
{
    /// <summary>
    /// Dock配置可能なDataGridパネルベースViewModel
    /// </summary>
    public abstract partial class DockItemDataGridPanelViewModelBase : DockItemPanelViewModelBase
    {
        /// <summary>
        /// Set by DataGridLoaded; while it is false, DataGridUnloaded returns without writing.
        /// </summary>
        private bool _isLoadedColumns;

        /// <summary>
        /// Galvolix.CommonUtilities.Windows.Wpf.Docking.ViewModels.Bases.DockItemDataGridPanelViewModelBase クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="messenger"></param>
        protected DockItemDataGridPanelViewModelBase(IMessenger messenger) : base(messenger)
        {
        }

        [RelayCommand]
        private void DataGridLoaded(ObservableCollection<DataGridColumn> columns)
        {
            // A count mismatch, such as an empty saved list on first load, rebuilds the saved
            // layout from the grid. Matching counts restore the saved widths onto the columns
            // instead.
            if (columns.Count != DockState.ColumnInformations.Count)
            {
                var list = new List<IColumnInformation>();

                for (int i = 0; i < columns.Count; i++)
                {
                    Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Data.ColumnInformation columnInformation = new()
                    {
                    };
                    columnInformation.SetIndex(i);
                    // The cast converts the WPF enum to the library's enum of the same name by
                    // numeric value.
                    columnInformation.SetSizeType((Galvolix.CommonUtilities.Windows.Docking.Models.Types.DataGridLengthUnitType)columns[i].Width.UnitType);
                    columnInformation.SetWidth(columns[i].Width.Value);
                    list.Add(columnInformation);
                }

                DockState.SetColumnInformations(list);
            }
            else
            {
                for (int i = 0; i < columns.Count; i++)
                {
                    // Restores by position: saved entry i sets column i's width and unit, and the
                    // entry's stored Index is not read.
                    columns[i].Width = new DataGridLength(DockState.ColumnInformations[i].Width,(DataGridLengthUnitType)DockState.ColumnInformations[i].SizeType);
                }
            }
            _isLoadedColumns = true;
        }

        [RelayCommand]
        private void DataGridUnloaded(ObservableCollection<DataGridColumn> columns)
        {
            if (DockState is null || _isLoadedColumns is false)
            {
                return;
            }

            // Writes into the existing entries by position, so there must be at least as many
            // saved entries as columns; a preceding load that built or matched the list ensures
            // this.
            for (int i = 0; i < columns.Count; i++)
            {
                DockState.ColumnInformations[i].SetIndex(i);
                DockState.ColumnInformations[i].SetSizeType((Galvolix.CommonUtilities.Windows.Docking.Models.Types.DataGridLengthUnitType)columns[i].Width.UnitType);
                DockState.ColumnInformations[i].SetWidth(columns[i].Width.Value);
            }
        }
    }
}
