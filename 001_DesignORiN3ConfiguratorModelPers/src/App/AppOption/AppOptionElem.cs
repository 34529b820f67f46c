/*
 * Lists the top-level elements of the app option data. Each element carries a Galvolix persistence
 * attribute that names the element enum of its child or array entries. Each of the last four base
 * members has alias names that share its value, so any of those names maps to the same element.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using System.ComponentModel.DataAnnotations;
using Design.ORiN3.Configurator.Model.Persistence.V1;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppOption
{
    public enum AppOptionElem
    {
        [DataAttribute.Child(typeof(DataInformationElem)), Required]
        DataInformation,

        [DataAttribute.Child(typeof(ProxyElem))]
        Proxy,
        /// <summary>Alias of <see cref="Proxy"/>.</summary>
        [DataAttribute.Child(typeof(ProxyElem))]
        ProxyData = Proxy,

        [DataAttribute.Child(typeof(EnvironmentElem))]
        Environment,
        /// <summary>Alias of <see cref="Environment"/>.</summary>
        [DataAttribute.Child(typeof(EnvironmentElem))]
        EnvironmentData = Environment,

        [DataAttribute.Child(typeof(DateTimeKindElem))]
        DateTimeKind,
        /// <summary>Alias of <see cref="DateTimeKind"/>.</summary>
        [DataAttribute.Child(typeof(DateTimeKindElem))]
        DateTimeKindData = DateTimeKind,

        /// <summary>
        /// Values run DataInformation 0, Proxy 1, Environment 2, DateTimeKind 3 and this array 4. A
        /// member added after an alias would count on from that alias's value.
        /// </summary>
        [DataAttribute.ArrayChildren(typeof(DisplaySuppressibleDialogDataElem))]
        DisplaySuppressibleDialogData
        // Alias of DisplaySuppressibleDialogData.
        , [DataAttribute.ArrayChildren(typeof(DisplaySuppressibleDialogDataElem))] DisplaySuppressibleDialogDataList = DisplaySuppressibleDialogData
        // Alias of DisplaySuppressibleDialogData.
        , [DataAttribute.ArrayChildren(typeof(DisplaySuppressibleDialogDataElem))] DisplaySuppressibleDialogs = DisplaySuppressibleDialogData
    }
}
