/*
 * Builds an IDataGetter over AppStateElem from an IAppStateVault, the kind of getter
 * IFileWriter.WriteAsync takes.
 */
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppState
{
    public interface IAppStateDataGetterCreator
    {
        IDataGetter<AppStateElem> CreateAppStateElemGetter(IAppStateVault appStateVault);
    }
}
