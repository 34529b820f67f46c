using System.Collections.Generic;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;

namespace Design.ORiN3.Configurator.ViewModel.Docking
{
    /// <summary>
    /// Builds the dock states of a project's default layout.
    /// </summary>
    public interface IProjectDisplayStateBuilder
    {
        List<IDockState> BuildProjectDisplayState();
    }
}
