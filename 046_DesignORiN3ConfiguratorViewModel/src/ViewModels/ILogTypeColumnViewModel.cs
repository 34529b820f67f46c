namespace Design.ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels
{
    /// <summary>
    /// Represents a view model for a log type column.
    /// </summary>
    public interface ILogTypeColumnViewModel
    {
        /// <summary>
        /// Determines whether the specified log item passes the filter.
        /// </summary>
        /// <param name="log">The log item to check.</param>
        /// <returns><c>true</c> if the log item passes the filter; otherwise, <c>false</c>.</returns>
        public bool PassFilter(ILogItemViewModel log);
    }
}
