/*
 * Describes one plotted series: the pen that draws it and its points, plus a change notification
 * that owners raise by hand.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Media;

namespace Galvolix.CommonUtilities.Windows.Wpf.Control;

public class ChartDataSeries : INotifyPropertyChanged
{
    public Pen? Pen { get; set; }
    public IEnumerable<ChartData> Data { get; set; } = [];

    public event PropertyChangedEventHandler? PropertyChanged =
        static (object? d, PropertyChangedEventArgs e) => { };

    public ChartDataSeries()
    {
        Pen = new Pen (Brushes.Black, 1);
    }

    /// <summary>
    /// Setting Pen or Data raises nothing, so call this afterwards for listeners to hear of the
    /// change.
    /// </summary>
    public void RaisePropertyChanged()
    {
        // The name reported is the type name, not a property name.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ChartDataSeries)));
    }
}
