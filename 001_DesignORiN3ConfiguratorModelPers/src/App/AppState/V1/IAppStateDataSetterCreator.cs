/*
 * Supplies an IAppStateElemSetter; the name resolves to the V1 interface in this namespace.
 */
namespace Design.ORiN3.Configurator.Model.Persistence.App.AppState.V1
{
    public interface IAppStateDataSetterCreator
    {
        IAppStateElemSetter CreateAppStateElemSetter();
    }
}
