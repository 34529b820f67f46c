/*
 * Collects the ORiN3 objects tree while it is read back, matching the elements produced by
 * ORiN3ObjectsTreeElemGetter. The information element is filled into a single setter. Each tree
 * item request creates a new item setter, which is appended to a list, so the list keeps the order
 * in which items were read. Other element kinds are passed to ElemSetterBase.
 */
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.V1;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects;
using System.Collections.Generic;

namespace ORiN3.Configurator.Model.Persistence.Project.Setting.ORiN3;

/// <summary>
/// <see cref="ORiN3ObjectsTreeElem"/>を操作できます。
/// </summary>
public class ORiN3ObjectsTreeElemSetter : ElemSetterBase<ORiN3ObjectsTreeElem>, IORiN3ObjectsTreeElemSetter
{
    /// <summary>
    /// DataInformation要素です。<br/>
    /// </summary>
    public IDataInformationElemSetter DataInformationElemSetter { get; private set; } = null!;

    public IList<IORiN3ObjectsTreeItemElemSetter> ORiN3ObjectsTreeItemElemSetters { get; private set; } = null!;

    public ORiN3ObjectsTreeElemSetter()
    {
        // Both members start non-null, so a tree with no items still yields an empty list instead
        // of null.
        DataInformationElemSetter = new DataInformationElemSetter(nameof(ORiN3ObjectsTreeElem));
        ORiN3ObjectsTreeItemElemSetters = new List<IORiN3ObjectsTreeItemElemSetter>();
    }

    /// <summary>
    /// For example, a tree with two items leads to two ORiN3ObjectsTree requests and two entries in
    /// ORiN3ObjectsTreeItemElemSetters. Repeated ORiN3ObjectsTreeInformation requests keep
    /// returning the same information setter.
    /// </summary>
    public override Galvolix.CommonUtilities.IO.Persistence.IDataSetter<T> GetChildDataSetter<T>(ORiN3ObjectsTreeElem parentEnumElement)
        where T : default
    {
        switch (parentEnumElement)
        {
            case ORiN3ObjectsTreeElem.ORiN3ObjectsTreeInformation:
                return (Galvolix.CommonUtilities.IO.Persistence.IDataSetter<T>)DataInformationElemSetter;
            case ORiN3ObjectsTreeElem.ORiN3ObjectsTree:
                var elem0 = new ORiN3ObjectsTreeItemElemSetter();
                ORiN3ObjectsTreeItemElemSetters.Add(elem0);
                return (Galvolix.CommonUtilities.IO.Persistence.IDataSetter<T>)elem0;
            default:
                return base.GetChildDataSetter<T>(parentEnumElement);
        }
    }

    /// <summary>
    /// Resetting ORiN3ObjectsTree replaces the list with a new empty one, which discards any item
    /// setters gathered so far.
    /// </summary>
    public override void SetDefault(ORiN3ObjectsTreeElem dataType)
    {
        switch (dataType)
        {
            case ORiN3ObjectsTreeElem.ORiN3ObjectsTreeInformation:
                DataInformationElemSetter = new DataInformationElemSetter(nameof(ORiN3ObjectsTreeElem));
                return;
            case ORiN3ObjectsTreeElem.ORiN3ObjectsTree:
                ORiN3ObjectsTreeItemElemSetters = new List<IORiN3ObjectsTreeItemElemSetter>();
                return;
            default:
                base.SetDefault(dataType);
                return;
        }
    }
}
