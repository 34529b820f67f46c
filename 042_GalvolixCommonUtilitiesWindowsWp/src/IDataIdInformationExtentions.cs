/*
 * Builds a new DataIdInformation from another item's Type and Id. This lets a cloned DockState
 * hold its own data-id entries instead of the source's objects.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Data;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking
{
    internal static class IDataIdInformationExtentions
    {
        public static DataIdInformation Clone(this IDataIdInformation dataIdInformation)
        {
            return new DataIdInformation(dataIdInformation.Type, dataIdInformation.Id);
        }
    }
}
