/*
 * Exposes the app option values read through IDataSetter<AppOptionElem>. It holds one nested
 * setter per child element and a list of setters for the suppressible dialog entries, matching the
 * Child and ArrayChildren marks in AppOptionElem.
 */
using System.Collections.Generic;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.V1;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppOption
{
    public interface IAppOptionElemSetter : IDataSetter<AppOptionElem>
    {
        IDataInformationElemSetter DataInformationElemSetter { get; }
        IProxyDataElemSetter ProxyDataElemSetter { get; }
        IEnvironmentElemSetter EnvironmentDataElemSetter { get; }
        IDateTimeKindElemSetter DateTimeKindElemSetter { get; }
        IList<IDisplaySuppressibleDialogDataElemSetter> DisplaySuppressibleDialogDataElemSetters { get; }
    }
}
