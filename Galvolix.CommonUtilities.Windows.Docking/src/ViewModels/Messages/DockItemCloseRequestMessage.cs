using System;

namespace Galvolix.CommonUtilities.Windows.Docking.ViewModels.Messages
{
    /// <summary>
    /// Asks the dock control to close the dock item with this id.
    /// </summary>
    public class DockItemCloseRequestMessage
    {
        public DockItemCloseRequestMessage(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; }
    }
}
