/*
 * Holds the log-level column's width limits and its per-level filter switches, and decides whether
 * a log row passes that filter. Six level flags and a tri-state select-all flag are kept in step.
 * The select-all command copies its value to every level, and each level command recomputes
 * select-all from the six flags. Both then send an ApplyFilterRequestMessage so the list
 * re-applies filtering. IsFiltering follows select-all and lets PassFilter accept everything while
 * all levels are on.
 */
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.ViewModel.ConfiguratorLog.Messages;
using Design.ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels;
using Microsoft.Extensions.Logging;
using ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels;

namespace ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels.ColumnViewModels;

public partial class LogTypeColumnViewModel : ColumnViewModelBase, ILogTypeColumnViewModel
{
    private const int MaxColumnWidth = 100;
    private const int MinColumnWidth = 50;
    private const int DefaultColumnWidth = 100;

    [ObservableProperty]
    private bool _isFiltering;

    /// <summary>
    /// True when all six levels are on, false when all are off, and null when they are mixed; it
    /// drives IsFiltering through OnSelectingAllFilterChanged.
    /// </summary>
    [ObservableProperty]
    private bool? _selectingAllFilter = true;

    [ObservableProperty]
    private bool _filteringTrace = true;

    [ObservableProperty]
    private bool _filteringDebug = true;

    [ObservableProperty]
    private bool _filteringInformation = true;

    [ObservableProperty]
    private bool _filteringWarning = true;

    [ObservableProperty]
    private bool _filteringError = true;

    [ObservableProperty]
    private bool _filteringCritical = true;

    public LogTypeColumnViewModel(IMessenger messenger)
        : base(messenger)
    {
        ColumnWidth = DefaultColumnWidth;
    }

    public bool PassFilter(ILogItemViewModel log)
    {
        if (!IsFiltering)
        {
            return true;
        }

        // Each level maps to its own flag; any other level, such as None, always passes.
        bool pass = log.LogLevel switch
        {
            LogLevel.Trace => FilteringTrace,
            LogLevel.Debug => FilteringDebug,
            LogLevel.Information => FilteringInformation,
            LogLevel.Warning => FilteringWarning,
            LogLevel.Error => FilteringError,
            LogLevel.Critical => FilteringCritical,
            _ => true,
        };

        return pass;
    }

    [RelayCommand]
    private void SelectingAllFilterChanged()
    {
        // Requires SelectingAllFilter to hold a value; a null here would throw.
        ChangeAllCheckStatus(SelectingAllFilter!.Value);
        Messenger.Send(new ApplyFilterRequestMessage(this));
    }

    [RelayCommand]
    private void FilteringTraceChanged()
    {
        // The flag is recomputed before sending, so IsFiltering is current when the filter is
        // re-applied.
        UpdateSelectingAllFilter();
        Messenger.Send(new ApplyFilterRequestMessage(this));
    }

    [RelayCommand]
    private void FilteringDebugChanged()
    {
        UpdateSelectingAllFilter();
        Messenger.Send(new ApplyFilterRequestMessage(this));
    }

    [RelayCommand]
    private void FilteringInformationChanged()
    {
        UpdateSelectingAllFilter();
        Messenger.Send(new ApplyFilterRequestMessage(this));
    }

    [RelayCommand]
    private void FilteringWarningChanged()
    {
        UpdateSelectingAllFilter();
        Messenger.Send(new ApplyFilterRequestMessage(this));
    }

    [RelayCommand]
    private void FilteringErrorChanged()
    {
        UpdateSelectingAllFilter();
        Messenger.Send(new ApplyFilterRequestMessage(this));
    }

    [RelayCommand]
    private void FilteringCriticalChanged()
    {
        UpdateSelectingAllFilter();
        Messenger.Send(new ApplyFilterRequestMessage(this));
    }

    protected override void ControlColumnWidth(int newColumnWidth)
    {
        // Out-of-range widths are clamped: 120 becomes 100 and 30 becomes 50. Widths from 50 to
        // 100 leave ColumnWidth as it is here.
        if (newColumnWidth > MaxColumnWidth)
        {
            ColumnWidth = MaxColumnWidth;
        }

        if (newColumnWidth < MinColumnWidth)
        {
            ColumnWidth = MinColumnWidth;
        }
    }

    private void ChangeAllCheckStatus(bool value)
    {
        FilteringTrace = value;
        FilteringDebug = value;
        FilteringInformation = value;
        FilteringWarning = value;
        FilteringError = value;
        FilteringCritical = value;
    }

    /// <summary>
    /// Example: clearing only Debug leaves five flags on, so select-all becomes null, IsFiltering
    /// turns true and PassFilter rejects Debug logs.
    /// </summary>
    private void UpdateSelectingAllFilter()
    {
        if (FilteringTrace &&
            FilteringDebug &&
            FilteringInformation &&
            FilteringWarning &&
            FilteringError &&
            FilteringCritical)
        {
            SelectingAllFilter = true;
            return;
        }

        if (!FilteringTrace &&
            !FilteringDebug &&
            !FilteringInformation &&
            !FilteringWarning &&
            !FilteringError &&
            !FilteringCritical)
        {
            SelectingAllFilter = false;
            return;
        }

        SelectingAllFilter = null;
    }

    partial void OnSelectingAllFilterChanged(bool? value)
    {
        if (value == true)
        {
            // Only a fully checked select-all turns filtering off. False and null both enable it,
            // so with everything cleared every listed level is rejected.
            IsFiltering = false;
            return;
        }

        IsFiltering = true;
    }
}
