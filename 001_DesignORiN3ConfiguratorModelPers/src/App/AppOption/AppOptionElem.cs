using Galvolix.CommonUtilities.IO.Persistence;
using System.ComponentModel.DataAnnotations;
using Design.ORiN3.Configurator.Model.Persistence.V1;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppOption
{
    /// <summary>
    /// Layout of the option file; only the common header is required, so other sections may be
    /// absent.
    /// </summary>
    public enum AppOptionElem
    {
        [DataAttribute.Child(typeof(DataInformationElem)), Required]
        DataInformation,

        [DataAttribute.Child(typeof(ProxyElem))]
        Proxy,

        [DataAttribute.Child(typeof(EnvironmentElem))]
        Environment,

        [DataAttribute.Child(typeof(DateTimeKindElem))]
        DateTimeKind,

        /// <summary>
        /// Zero or more entries, one per dialog whose display can be suppressed.
        /// </summary>
        [DataAttribute.ArrayChildren(typeof(DisplaySuppressibleDialogDataElem))]
        DisplaySuppressibleDialogData
    }
}
