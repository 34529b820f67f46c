/*
 * Returns a new, empty AppStateElemSetter on each call, so every load fills its own setter tree.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.App.AppState;

namespace ORiN3.Configurator.Model.Persistence.App.AppState
{
    public class AppStateDataSetterCreator : IAppStateDataSetterCreator
    {
        public IAppStateElemSetter CreateAppStateElemSetter()
        {
            return new AppStateElemSetter();
        }
    }
}
