using Microsoft.Extensions.Logging;

namespace Design.ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels
{
    /// <summary>
    /// Interface for log item view model.
    /// </summary>
    public interface ILogItemViewModel
    {
        /// <summary>
        /// Gets a value indicating whether the log item is selected or not.
        /// </summary>
        public bool IsSelected { get; }

        /// <summary>
        /// Gets a value indicating whether the log item is visible or not.
        /// </summary>
        public bool IsVisible { get; }

        /// <summary>
        /// Gets the formatted datetime string of the log item.
        /// </summary>
        public string FormattedDatetimeString { get; }

        /// <summary>
        /// Gets the log level of the log item.
        /// </summary>
        public LogLevel LogLevel { get; }

        /// <summary>
        /// Gets the message of the log item.
        /// </summary>
        public string Message { get; }
    }
}
