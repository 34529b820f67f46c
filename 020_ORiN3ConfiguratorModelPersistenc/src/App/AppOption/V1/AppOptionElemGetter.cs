/*
 * Top-level serialization source for the version 1 app-option data: each element maps to a child
 * getter built over the matching part of the vault, so the writer descends into the proxy,
 * environment, date-time-kind and dialog entries in turn. The data-information entry pairs the
 * vault's creation time with the element type's name. Dialog entries become an array with one
 * getter per entry.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Persistence.App.AppOption;
using System;
using System.Linq;

namespace ORiN3.Configurator.Model.Persistence.App.AppOption.V1
{
    internal class AppOptionElemGetter : IDataGetter<AppOptionElem>
    {
        private readonly IAppOptionVault _appOptionVault;

        public AppOptionElemGetter(IAppOptionVault appOptionVault)
        {
            _appOptionVault = appOptionVault ?? throw new ArgumentNullException(nameof(appOptionVault));
        }

        public object Get(AppOptionElem dataType)
        {
            // A new child getter is built on every call; each one only wraps part of the vault's
            // data.
            return dataType switch
            {
                AppOptionElem.DataInformation => new DataInformationElemGetter(_appOptionVault.CreatedDateTime, nameof(AppOptionElem)),
                AppOptionElem.ProxyData => new ProxyDataElemGetter(_appOptionVault.ProxyData),
                AppOptionElem.EnvironmentData => new EnvironmentDataElemGetter(_appOptionVault.EnvironmentData),
                AppOptionElem.DateTimeKindData => new DateTimeKindDataElemGetter(_appOptionVault.DateTimeKindData),
                AppOptionElem.DisplaySuppressibleDialogDataList => _appOptionVault.DisplaySuppressibleDialogDataList.Select(x => new DisplaySuppressibleDialogDataElemGetter(x)).ToArray(),
                _ => throw new DataSerializationException($"{nameof(AppOptionElemGetter)} does not support {dataType}.")
            };
        }
    }
}
