/*
 * Exposes one dock item's state as read. It holds lists of nested setters for its data id and
 * column arrays and a nested setter for its show action.
 */
using System;
using System.Collections.Generic;
using Galvolix.CommonUtilities.IO.Persistence;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking
{
    public interface IDockStateElemSetter : IDataSetter<DockStateElem>
    {
        string ViewModelType { get; }
        Guid Id { get; }
        Guid TargetId { get; }
        IList<IDataIdInformationElemSetter> DataIdInformationElemSetters { get; }
        IList<IColumnInformationElemSetter> ColumnInformationElemSetters { get; }
        DockPositionType DockPosition { get; }
        SelectedType SelectedType { get; }
        IShowActionDataElemSetter ShowActionDataElemSetter { get; }
    }
}
