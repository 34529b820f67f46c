/*
 * Supplies an IAppOptionElemSetter, the kind of setter IFileReader.ReadAsync takes.
 */
namespace Design.ORiN3.Configurator.Model.Persistence.App.AppOption
{
    public interface IAppOptionDataSetterCreator
    {
        IAppOptionElemSetter CreateAppOptionElemSetter();
    }
}
