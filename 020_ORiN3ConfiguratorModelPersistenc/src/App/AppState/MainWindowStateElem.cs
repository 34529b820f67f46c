/*
 * Connects the main window's state to the persistence layer in both directions.
 * MainWindowStateElemGetter reads each MainWindowStateElem value from an IMainWindowState, and
 * MainWindowStateElemSetter collects the values back as they are read. Position, size and the
 * maximized flag are plain values. DockControlState is nested: the getter returns a
 * DockControlStateElemGetter for it and the setter exposes a DockControlStateElemSetter through
 * GetChildDataSetter, so the serializer descends into a child instead of converting a value.
 * Elements the getter does not handle throw DataSerializationException, and elements the setter
 * does not handle go to ElemSetterBase.
 */
using System;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Design.ORiN3.Configurator.Model.Persistence.App.AppState;

namespace ORiN3.Configurator.Model.Persistence.App.AppState;

public class MainWindowStateElemGetter : IDataGetter<MainWindowStateElem>
{
    private readonly IMainWindowState _mainWindowState;

    public MainWindowStateElemGetter(IMainWindowState mainWindowState)
    {
        _mainWindowState = mainWindowState ?? throw new ArgumentNullException(nameof(mainWindowState));
    }

    /// <summary>
    /// Scalar elements come back as a boxed bool or double. DockControlState comes back as a new
    /// DockControlStateElemGetter wrapping the current dock state rather than as a value.
    /// </summary>
    public object Get(MainWindowStateElem dataType) =>
        dataType switch
        {
            MainWindowStateElem.Maximized => _mainWindowState.Maximized,
            MainWindowStateElem.Top => _mainWindowState.Top,
            MainWindowStateElem.Left => _mainWindowState.Left,
            MainWindowStateElem.Height => _mainWindowState.Height,
            MainWindowStateElem.Width => _mainWindowState.Width,
            MainWindowStateElem.DockControlState => new DockControlStateElemGetter(_mainWindowState.DockControlState),
            _ => throw new DataSerializationException($"{nameof(MainWindowStateElemGetter)} does not support {dataType}.")
        };
}

public class MainWindowStateElemSetter : ElemSetterBase<MainWindowStateElem>, IMainWindowStateElemSetter
{
    public bool Maximized { get; private set; }

    public double Top { get; private set; }

    public double Left { get; private set; }

    public double Height { get; private set; }

    public double Width { get; private set; }

    /// <summary>
    /// Created once in the constructor and never replaced, so the same nested setter receives every
    /// DockControlState child read into this object.
    /// </summary>
    public IDockControlStateElemSetter DockControlStateElemSetter { get; }

    public MainWindowStateElemSetter()
    {
        DockControlStateElemSetter = new DockControlStateElemSetter();
    }

    public override IDataSetter<T>? GetChildDataSetter<T>(MainWindowStateElem parentEnumElement)
    {
        if (parentEnumElement == MainWindowStateElem.DockControlState)
        {
            // T must be a type that DockControlStateElemSetter implements as IDataSetter<T>;
            // otherwise this explicit cast throws InvalidCastException instead of returning null.
            return (IDataSetter<T>?)DockControlStateElemSetter;
        }

        return base.GetChildDataSetter<T>(parentEnumElement);
    }

    public override void Set(MainWindowStateElem dataType, object value)
    {
        switch (dataType)
        {
            case MainWindowStateElem.Maximized: Maximized = ToBool(value, dataType); break;
            case MainWindowStateElem.Top: Top = ToDouble(value, dataType); break;
            case MainWindowStateElem.Left: Left = ToDouble(value, dataType); break;
            case MainWindowStateElem.Height: Height = ToDouble(value, dataType); break;
            case MainWindowStateElem.Width: Width = ToDouble(value, dataType); break;
            default: base.Set(dataType, value); break;
        }
    }
}
