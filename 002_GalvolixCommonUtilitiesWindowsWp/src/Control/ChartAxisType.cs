namespace Galvolix.CommonUtilities.Windows.Wpf.Control;

/// <summary>
/// What the X axis of a chart shows: the data index, or the data's time.
/// </summary>
public enum ChartAxisType
{
    Count,
    DateTime,
}
