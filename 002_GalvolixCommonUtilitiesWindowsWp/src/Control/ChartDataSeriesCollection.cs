/*
 * Holds an observable list of series and re-raises any series' change notification as its own
 * change of Serieses, so one subscription on the collection covers every series in it. The list's
 * change handler subscribes added series and unsubscribes removed ones, which keeps this
 * forwarding in step with the list's contents.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Galvolix.CommonUtilities.Windows.Wpf.Control;

public class ChartDataSeriesCollection : INotifyPropertyChanged
{
    public ChartDataSeriesCollection()
    {
        Serieses = new ObservableCollection<ChartDataSeries>();
        Serieses.CollectionChanged += (o, e) =>
        {
            // Unsubscribing here stops a series that was removed from the list from still raising
            // this collection's event.
            if (e.OldItems != null)
            {
                foreach (var oldItem in e.OldItems)
                {
                    if (oldItem is INotifyPropertyChanged notifyPropertyChanged)
                    {
                        notifyPropertyChanged.PropertyChanged -= OnItemPropertyChanged;
                    }
                }
            }

            if (e.NewItems != null)
            {
                foreach (var newItem in e.NewItems)
                {
                    if (newItem is INotifyPropertyChanged notifyPropertyChanged)
                    {
                        notifyPropertyChanged.PropertyChanged += OnItemPropertyChanged;
                    }
                }
            }
        };
    }

    public ObservableCollection<ChartDataSeries> Serieses { get; }

    public event PropertyChangedEventHandler? PropertyChanged;
    public void RaisePropertyChanged()
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Serieses)));
    }

    /// <summary>
    /// Gives each series an empty sequence but raises no notification itself. Call
    /// RaisePropertyChanged afterwards if listeners must see the cleared data.
    /// </summary>
    public void ClearAllData()
    {
        if (Serieses != null)
        {
            foreach (var series in Serieses)
            {
                series.Data = [];
            }
        }
    }

    private void OnItemPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Serieses)));
    }
}
