using Design.ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels;
using Microsoft.Extensions.Logging;

namespace Design.ORiN3.Configurator.ViewModel.ConfiguratorLog.Messages
{
    /// <summary>
    /// Represents a request message to apply filters.
    /// </summary>
    public class ApplyFilterRequestMessage
    {
        /// <summary>
        /// Gets the sender object.
        /// </summary>
        public object Sender { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplyFilterRequestMessage"/> class.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        public ApplyFilterRequestMessage(object sender)
        {
            // Stored as given with no null check, so receivers comparing Sender to themselves must
            // handle a null sender.
            Sender = sender;
        }
    }
}
