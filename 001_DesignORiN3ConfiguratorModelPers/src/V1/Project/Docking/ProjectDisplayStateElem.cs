/*
 * Defines the top level of the project display state: the required data information block and an
 * array of dock item states.
 */
using System.ComponentModel.DataAnnotations;
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking
{
    /// <summary>
    ///Project display status information
    /// </summary>
    public enum ProjectDisplayStateElem
    {
        [DataAttribute.Child(typeof(DataInformationElem)), Required]
        DataInformation,
        /// <summary>Alias of <see cref="DataInformation"/>.</summary>
        [DataAttribute.Child(typeof(DataInformationElem)), Required]
        DataInformationElem = DataInformation,

        /// <summary>
        /// DockItemStates is 1, after DataInformation and its alias DataInformationElem at 0. The
        /// alias DockStateElem shares 1 and also names the entry enum type.
        /// </summary>
        [DataAttribute.ArrayChildren(typeof(DockStateElem))]
        DockItemStates
        // Alias of DockItemStates.
        , [DataAttribute.ArrayChildren(typeof(DockStateElem))] DockStateElem = DockItemStates
    }
}
