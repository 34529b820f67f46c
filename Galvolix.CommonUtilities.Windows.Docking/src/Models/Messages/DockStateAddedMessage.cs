using Galvolix.CommonUtilities.Windows.Docking.Models.Data;

namespace Galvolix.CommonUtilities.Windows.Docking.Models.Messages
{
    /// <summary>
    /// A dock state was added to the project's display state vault.
    /// </summary>
    public class DockStateAddedMessage
    {
        public DockStateAddedMessage(IDockState dockState)
        {
            DockState = dockState;
        }

        public IDockState DockState { get; }
    }
}
