using System.Collections.Generic;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Project;

namespace Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator
{
    public interface IProjectDisplayStateCreator
    {
        /// <summary>
        /// A new vault of a project's dock states, starting from (and reset to) defaultDockStates.
        /// </summary>
        IProjectDisplayStateVault Create(IEnumerable<IDockState> defaultDockStates);
    }
}
