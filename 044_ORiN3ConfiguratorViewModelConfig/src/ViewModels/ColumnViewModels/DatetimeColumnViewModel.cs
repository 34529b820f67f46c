/*
 * Holds the width of the date-time column, which starts at 200 and is kept between 50 and 200.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels;

namespace ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels.ColumnViewModels;
public class DatetimeColumnViewModel : ColumnViewModelBase, IDatetimeColumnViewModel
{
    private const int MaxColumnWidth = 200;
    private const int MinColumnWidth = 50;
    private const int DefaultColumnWidth = 200;

    public DatetimeColumnViewModel(IMessenger messenger) : base(messenger)
    {
        ColumnWidth = DefaultColumnWidth;
    }

    /// <summary>
    /// Out-of-range widths are reassigned, which fires this method again with an in-range value
    /// that leaves it unchanged: 250 becomes 200, 30 becomes 50, and 120 is kept.
    /// </summary>
    protected override void ControlColumnWidth(int newColumnWidth)
    {
        if (newColumnWidth > MaxColumnWidth)
        {
            ColumnWidth = 200;
        }

        if (newColumnWidth < MinColumnWidth)
        {
            ColumnWidth = MinColumnWidth;
        }
    }
}
