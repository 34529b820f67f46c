/*
 * Sets the message column's width, which starts at 500 and is kept between 100 and 1000.
 */
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels;
using ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels;

namespace ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels.ColumnViewModels;

public class MessageColumnViewModel : ColumnViewModelBase, IMessageColumnViewModel
{
    private const int MaxColumnWidth = 1000;
    private const int MinColumnWidth = 100;
    private const int DefaultColumnWidth = 500;

    public MessageColumnViewModel(IMessenger messenger)
        : base(messenger)
    {
        ColumnWidth = DefaultColumnWidth;
    }

    /// <summary>
    /// Only out-of-range widths are replaced: 1200 becomes 1000 and 80 becomes 100. Values inside
    /// the range are not set again here.
    /// </summary>
    protected override void ControlColumnWidth(int newColumnWidth)
    {
        if (newColumnWidth > MaxColumnWidth)
        {
            ColumnWidth = MaxColumnWidth;
        }

        if (newColumnWidth < MinColumnWidth)
        {
            ColumnWidth = MinColumnWidth;
        }
    }
}
