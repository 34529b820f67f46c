/*
 * Receives the four dock splitter distances while loading. The serializer calls Set for each
 * element it finds, and AppStateDataHandler later copies the values into the vault through the
 * read-only properties.
 */
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.App.AppState;
using Galvolix.CommonUtilities.IO.Persistence;

namespace ORiN3.Configurator.Model.Persistence.App.AppState
{
    public class DockControlStateElemSetter : ElemSetterBase<DockControlStateElem>, IDockControlStateElemSetter
    {
        /// <summary>
        /// This class sets no default, so a distance that Set never assigns stays 0.
        /// </summary>
        public double BottomSplitterDistance { get; private set; }
        public double TopSplitterDistance { get; private set; }
        public double LeftSplitterDistance { get; private set; }
        public double RightSplitterDistance { get; private set; }

        public DockControlStateElemSetter()
        {
        }

        public override void Set(DockControlStateElem dataType, object value)
        {
            switch (dataType)
            {
                case DockControlStateElem.BottomSplitterDistance:
                    {
                        BottomSplitterDistance = ToDouble(value, dataType);
                        return;
                    }
                case DockControlStateElem.TopSplitterDistance:
                    {
                        TopSplitterDistance = ToDouble(value, dataType);
                        return;
                    }
                case DockControlStateElem.LeftSplitterDistance:
                    {
                        LeftSplitterDistance = ToDouble(value, dataType);
                        return;
                    }
                case DockControlStateElem.RightSplitterDistance:
                    {
                        RightSplitterDistance = ToDouble(value, dataType);
                        return;
                    }
                // Undefined and unknown elements go to the base Set.
                case DockControlStateElem.Undefined:
                //fallthrough
                default:
                    {
                        base.Set(dataType, value);
                        return;
                    }
            }
        }
    }
}
