/*
 * Rebuilds the object tree from persisted data, acting as the reading counterpart of the tree
 * getter. The reader calls Set for the Id and ObjectType of each node and asks GetChildDataSetter
 * for a new child setter for each entry under Items. The child setters pile up in
 * ORiN3ObjectsTreeItemElemSetters, so the finished root holds the whole tree in the order it was
 * read.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects;
using System;
using System.Collections.Generic;

namespace ORiN3.Configurator.Model.Persistence.Project.Setting.ORiN3
{
    public class ORiN3ObjectsTreeItemElemSetter : ElemSetterBase<ORiN3ObjectsTreeItemElem>, IORiN3ObjectsTreeItemElemSetter
    {
        public Guid Id { get; private set; }
        public ORiN3ObjectType ObjectType { get; private set; }
        public IList<IORiN3ObjectsTreeItemElemSetter> ORiN3ObjectsTreeItemElemSetters { get; private set; }

        public ORiN3ObjectsTreeItemElemSetter()
        {
            Id = Guid.Empty;
            ObjectType = ORiN3ObjectType.RootObject;
            ORiN3ObjectsTreeItemElemSetters = new List<IORiN3ObjectsTreeItemElemSetter>();
        }

        /// <summary>
        /// Each call for Items creates one child and appends it, so the list grows by one for each
        /// persisted child. Other elements are passed to the base class.
        /// </summary>
        public override IDataSetter<T> GetChildDataSetter<T>(ORiN3ObjectsTreeItemElem parentEnumElement)
        {
            switch (parentEnumElement)
            {
                case ORiN3ObjectsTreeItemElem.Items:
                    var setter = new ORiN3ObjectsTreeItemElemSetter();
                    ORiN3ObjectsTreeItemElemSetters.Add(setter);
                    // The cast succeeds only when T is ORiN3ObjectsTreeItemElem. Any other T
                    // throws InvalidCastException.
                    return (IDataSetter<T>)setter;
                default:
                    return base.GetChildDataSetter<T>(parentEnumElement);
            }
        }

        public override void Set(ORiN3ObjectsTreeItemElem dataType, object? value)
        {
            switch (dataType)
            {
                case ORiN3ObjectsTreeItemElem.Id:
                    // Id is kept as a Guid here, although the getter writes it as a string.
                    Id = ToGuid(value, dataType);
                    break;
                case ORiN3ObjectsTreeItemElem.ObjectType:
                    // The int is cast to the enum without any range check, so an out-of-range
                    // number becomes an undefined ORiN3ObjectType value.
                    ObjectType = (ORiN3ObjectType)ToInt(value, dataType);
                    break;
                default:
                    base.Set(dataType, value);
                    break;
            }
        }

        public override void SetDefault(ORiN3ObjectsTreeItemElem dataType)
        {
            switch (dataType)
            {
                case ORiN3ObjectsTreeItemElem.Id:
                    Id = Guid.NewGuid();
                    break;
                case ORiN3ObjectsTreeItemElem.Items:
                    // Replaces the list with an empty one, discarding any child setters already
                    // added. This must not run after the children have been read.
                    ORiN3ObjectsTreeItemElemSetters = new List<IORiN3ObjectsTreeItemElemSetter>();
                    break;
                default:
                    base.SetDefault(dataType);
                    break;
            }
        }
    }
}
