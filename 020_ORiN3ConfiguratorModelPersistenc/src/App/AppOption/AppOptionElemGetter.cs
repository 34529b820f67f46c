/*
 * Binds the app option getter used for saving to the V1 implementation, adding no behaviour of its
 * own; the constructor passes the vault straight to the V1 base.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Persistence.App.AppOption;
using Design.ORiN3.Configurator.Model.Persistence.V1;

namespace ORiN3.Configurator.Model.Persistence.App.AppOption;

internal class AppOptionElemGetter : Persistence.App.AppOption.V1.AppOptionElemGetter
{
    public AppOptionElemGetter(IAppOptionVault appOptionVault)
        : base(appOptionVault)
    {
    }
}
