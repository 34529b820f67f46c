namespace Design.ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels
{
    /// <summary>
    /// The date-time column of a log panel.
    /// </summary>
    public interface IDatetimeColumnViewModel : IColumnViewModelBase
    {
    }
}
