/*
 * Builds the getter that the serializer reads app option values from: each call wraps the given
 * vault in a new AppOptionElemGetter.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Persistence.App.AppOption;

namespace ORiN3.Configurator.Model.Persistence.App.AppOption;

public class AppOptionDataGetterCreator : IAppOptionDataGetterCreator
{
    public IDataGetter<AppOptionElem> CreateAppOptionElemGetter(IAppOptionVault appOptionVault)
    {
        return new AppOptionElemGetter(appOptionVault);
    }
}
