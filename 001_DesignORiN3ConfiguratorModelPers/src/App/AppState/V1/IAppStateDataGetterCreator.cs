/*
 * Builds an IDataGetter over the V1 AppStateElem from an IAppStateVault. The V1 AppStateElem
 * resolves ahead of the parent namespace's enum.
 */
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppState.V1
{
    public interface IAppStateDataGetterCreator
    {
        IDataGetter<AppStateElem> CreateAppStateElemGetter(IAppStateVault appStateVault);
    }
}
