/*
 * Supplies the four dock splitter distances to the serializer while saving, reading each value
 * from the wrapped dock control state at the moment Get is called. Undefined and unknown elements
 * throw DataSerializationException.
 */
using System;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.App.AppState;
using Galvolix.CommonUtilities.IO.Persistence;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.App;

namespace ORiN3.Configurator.Model.Persistence.App.AppState
{
    public class DockControlStateElemGetter : IDataGetter<DockControlStateElem>
    {
        private readonly IDockControlState _dockControlState;

        public DockControlStateElemGetter(IDockControlState dockControlState)
        {
            // Null is rejected at construction, so Get never has to check for it.
            _dockControlState = dockControlState ?? throw new ArgumentNullException(nameof(dockControlState));
        }

        public object Get(DockControlStateElem dataType)
        {
            switch (dataType)
            {
                case DockControlStateElem.BottomSplitterDistance:
                    {
                        // Each distance is returned boxed as object, the return type the
                        // IDataGetter contract uses.
                        return _dockControlState.BottomSplitterDistance;
                    }
                case DockControlStateElem.TopSplitterDistance:
                    {
                        return _dockControlState.TopSplitterDistance;
                    }
                case DockControlStateElem.LeftSplitterDistance:
                    {
                        return _dockControlState.LeftSplitterDistance;
                    }
                case DockControlStateElem.RightSplitterDistance:
                    {
                        return _dockControlState.RightSplitterDistance;
                    }
                // Undefined falls through to the default branch, so it throws rather than
                // returning a value.
                case DockControlStateElem.Undefined:
                //fallthrough
                default:
                    throw new DataSerializationException($"{nameof(DockControlStateElemGetter)} does not support {dataType}.");
            }
        }
    }
}
