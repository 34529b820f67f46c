using System;

namespace Galvolix.CommonUtilities.Windows.Docking.Models.Messages
{
    /// <summary>
    /// The dock state with this id was removed from the project's display state vault.
    /// </summary>
    public class DockStateRemovedMessage
    {
        public DockStateRemovedMessage(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; }
    }
}
