using System;
using System.Collections.Generic;

namespace Galvolix.CommonUtilities.Windows.Docking.Models.Data.Project
{
    /// <summary>
    /// The stored layout of a project: its dock states and when the layout was made.
    /// </summary>
    public interface IProjectDisplayState
    {
        DateTime CreatedDateTime { get; }

        IEnumerable<IDockState> GetDockStates();
    }
}
