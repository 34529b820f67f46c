/*
 * Builds an IDataGetter over AppOptionElem from an IAppOptionVault, the kind of getter
 * IFileWriter.WriteAsync takes.
 */
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppOption
{
    public interface IAppOptionDataGetterCreator
    {
        IDataGetter<AppOptionElem> CreateAppOptionElemGetter(IAppOptionVault appOptionVault);
    }
}
