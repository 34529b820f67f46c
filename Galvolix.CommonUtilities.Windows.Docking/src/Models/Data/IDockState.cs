using System;
using System.Collections.Generic;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;

namespace Galvolix.CommonUtilities.Windows.Docking.Models.Data
{
    /// <summary>
    /// The stored state of one dock item: its view model type, the data it shows, where and how it
    /// was shown, its selection and its column widths. TargetId is the id of the item it is docked
    /// to (Guid.Empty for none).
    /// </summary>
    public interface IDockState
    {
        Type ViewModelType { get; }

        Guid Id { get; }

        Guid TargetId { get; }

        IList<IDataIdInformation> DataIds { get; }

        DockPositionType DockPosition { get; }

        IShowActionData ShowActionData { get; }

        SelectedType SelectedType { get; }

        IList<IColumnInformation> ColumnInformations { get; }

        void SetId(Guid id);

        void SetTargetId(Guid targetId);

        void SetDockPosition(DockPositionType dockPosition);

        void SetShowActionData(IShowActionData showActionData);

        void SetColumnInformations(IList<IColumnInformation> columnInformations);

        void AddColumnInformations(IList<IColumnInformation> columnInformations);

        void AddColumnInformation(IColumnInformation columnInformation);

        void SetSelectedType(SelectedType selectedType);

        void SetViewModelType(Type viewModelType);

        void SetDataIds(IEnumerable<IDataIdInformation> dataIds);

        void AddDataIds(IEnumerable<IDataIdInformation> dataIds);

        void AddDataId(IDataIdInformation dataId);

        /// <summary>
        /// True when dataIds holds the same informations as DataIds, in any order.
        /// </summary>
        bool IsMatchDataIds(IEnumerable<IDataIdInformation> dataIds);
    }
}
