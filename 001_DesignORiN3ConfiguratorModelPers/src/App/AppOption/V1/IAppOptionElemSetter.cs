/*
 * Declares the same five members as the IAppOptionElemSetter one namespace up, but inside this V1
 * namespace. The two interfaces are unrelated types, so a setter has to implement each one
 * separately.
 */
using System.Collections.Generic;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.V1;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppOption.V1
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
