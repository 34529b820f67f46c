/*
 * Hands out a new, empty AppOptionElemSetter on each call, so every load deserializes into fresh
 * state.
 */
using Design.ORiN3.Configurator.Model.Persistence.App.AppOption;

namespace ORiN3.Configurator.Model.Persistence.App.AppOption;

public class AppOptionDataSetterCreator : IAppOptionDataSetterCreator
{
    public IAppOptionElemSetter CreateAppOptionElemSetter()
    {
        return new AppOptionElemSetter();
    }
}
