using Galvolix.CommonUtilities.Windows.Docking.Models.Data.App;

namespace Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator
{
    public interface IDockControlStateCreator
    {
        /// <summary>
        /// A new dock control state with the default splitter distances.
        /// </summary>
        IDockControlState CreateDockControlState();
    }
}
