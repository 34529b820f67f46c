/*
 * Supplies an IAppStateElemSetter, a setter of the kind IFileReader.ReadAsync takes.
 */
namespace Design.ORiN3.Configurator.Model.Persistence.App.AppState
{
    public interface IAppStateDataSetterCreator
    {
        IAppStateElemSetter CreateAppStateElemSetter();
    }
}
