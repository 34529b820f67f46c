/*
 * Collects the values of one dock show action while persisted data is read back. The deserializer
 * calls Set once for each element that was found and SetDefault for each one that was not, keyed
 * by the ShowActionDataElem enum. Each branch converts the incoming object to the property's type
 * and stores it. Keys that neither switch handles go to the base class. The properties keep
 * whatever the last call wrote, so a property that neither method reaches stays at its CLR
 * default.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking;

namespace ORiN3.Configurator.Model.Persistence.Project.Docking;

/// <summary>
/// The properties have private setters, so Set and SetDefault are the only ways to change them, and
/// other code can only read the loaded values.
/// </summary>
public class ShowActionDataElemSetter : ElemSetterBase<ShowActionDataElem>,
    IShowActionDataElemSetter
{
    public ShowActionType Type { get; private set; }

    public int Source { get; private set; }

    public DockItemShowMethodType ShowMethod { get; private set; }

    public DockPositionType DockPosition { get; private set; }

    public double Height { get; private set; }

    public double Width { get; private set; }

    public double Top { get; private set; }

    public double Left { get; private set; }

    public int FloatingGroupNo { get; private set; }

    public int Target { get; private set; }

    public double Size { get; private set; }

    public SplitterUnitType SizeType { get; private set; }

    public DockType Side { get; private set; }

    public int Index { get; private set; }

    public bool IsAutoHide { get; private set; }

    public override IDataSetter<T> GetChildDataSetter<T>(ShowActionDataElem parentEnumElement)
    {
        // Adds nothing to the base behaviour, so this element gets child setters exactly as the
        // base class provides them.
        return base.GetChildDataSetter<T>(parentEnumElement);
    }

    public override void Set(ShowActionDataElem dataType, object value)
    {
        switch (dataType)
        {
            case ShowActionDataElem.Type:
                // Enum values are parsed from the object's string form with case ignored, so
                // "activateonly" gives ShowActionType.ActivateOnly. An unknown name makes
                // Enum.Parse throw ArgumentException.
                Type = Enum.Parse<ShowActionType>(value.ToString(), true);
                break;
            case ShowActionDataElem.Source:
                // Numbers and booleans are converted by base-class helpers, which also receive the
                // element key.
                Source = ToInt(value, dataType);
                break;
            case ShowActionDataElem.ShowMethod:
                ShowMethod = Enum.Parse<DockItemShowMethodType>(value.ToString(), true);
                break;
            case ShowActionDataElem.DockPosition:
                DockPosition = Enum.Parse<DockPositionType>(value.ToString(), true);
                break;
            case ShowActionDataElem.Height:
                Height = ToDouble(value, dataType);
                break;
            case ShowActionDataElem.Width:
                Width = ToDouble(value, dataType);
                break;
            case ShowActionDataElem.Top:
                Top = ToDouble(value, dataType);
                break;
            case ShowActionDataElem.Left:
                Left = ToDouble(value, dataType);
                break;
            case ShowActionDataElem.FloatingGroupNo:
                FloatingGroupNo = ToInt(value, dataType);
                break;
            case ShowActionDataElem.Target:
                Target = ToInt(value, dataType);
                break;
            case ShowActionDataElem.Size:
                Size = ToDouble(value, dataType);
                break;
            case ShowActionDataElem.SizeType:
                SizeType = Enum.Parse<SplitterUnitType>(value.ToString(), true);
                break;
            case ShowActionDataElem.Side:
                Side = Enum.Parse<DockType>(value.ToString(), true);
                break;
            case ShowActionDataElem.Index:
                Index = ToInt(value, dataType);
                break;
            case ShowActionDataElem.IsAutoHide:
                IsAutoHide = ToBool(value, dataType);
                break;
            default:
                // Any key not listed here is handled by the base implementation.
                base.Set(dataType, value);
                break;
        }
    }

    public override void SetDefault(ShowActionDataElem dataType)
    {
        switch (dataType)
        {
            case ShowActionDataElem.Type:
                // These defaults give a plain activation with no size or position: an empty
                // rectangle, Source and Target 0, and no dock position.
                Type = ShowActionType.ActivateOnly;
                break;
            case ShowActionDataElem.Source:
                Source = 0;
                break;
            case ShowActionDataElem.ShowMethod:
                ShowMethod = DockItemShowMethodType.Show;
                break;
            case ShowActionDataElem.DockPosition:
                DockPosition = DockPositionType.None;
                break;
            case ShowActionDataElem.Height:
                Height = 0;
                break;
            case ShowActionDataElem.Width:
                Width = 0;
                break;
            case ShowActionDataElem.Top:
                Top = 0;
                break;
            case ShowActionDataElem.Left:
                Left = 0;
                break;
            case ShowActionDataElem.FloatingGroupNo:
                // -1 is used here instead of 0, unlike the other integer fields, so a missing
                // group number is kept apart from group 0.
                FloatingGroupNo = -1;
                break;
            case ShowActionDataElem.Target:
                Target = 0;
                break;
            case ShowActionDataElem.Size:
                // Size 1 with SizeType Relative means a relative size of 1, not a size of zero.
                Size = 1D;
                break;
            case ShowActionDataElem.SizeType:
                SizeType = SplitterUnitType.Relative;
                break;
            case ShowActionDataElem.Side:
                // When no side is stored, the item docks as DockType.Group at Index 0.
                Side = DockType.Group;
                break;
            case ShowActionDataElem.Index:
                Index = 0;
                break;
            case ShowActionDataElem.IsAutoHide:
                // Auto-hide is off unless the stored data turns it on.
                IsAutoHide = false;
                break;
            default:
                base.SetDefault(dataType);
                break;
        }
    }
}
