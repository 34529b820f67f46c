using System;

namespace Design.ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels
{
    /// <summary>
    /// A column of a log panel: its width (kept within the column's limits). Disposing it stops its message handling.
    /// </summary>
    public interface IColumnViewModelBase : IDisposable
    {
        int ColumnWidth { get; set; }
    }
}
