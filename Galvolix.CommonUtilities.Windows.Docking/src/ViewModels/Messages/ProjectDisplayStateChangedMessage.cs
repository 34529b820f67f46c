using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Project;

namespace Galvolix.CommonUtilities.Windows.Docking.ViewModels.Messages
{
    /// <summary>
    /// The current project (and so its display state vault) changed.
    /// </summary>
    public class ProjectDisplayStateChangedMessage
    {
        public ProjectDisplayStateChangedMessage(IProjectDisplayStateVault projectDisplayStateVault)
        {
            ProjectDisplayStateVault = projectDisplayStateVault;
        }

        public IProjectDisplayStateVault ProjectDisplayStateVault { get; }
    }
}
