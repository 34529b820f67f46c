namespace Design.ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels
{
    /// <summary>
    /// The message column of a log panel.
    /// </summary>
    public interface IMessageColumnViewModel : IColumnViewModelBase
    {
    }
}
