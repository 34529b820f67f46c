/*
 * Exposes the Language string read for the environment element.
 */
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppOption
{
    public interface IEnvironmentElemSetter : IDataSetter<EnvironmentElem>
    {
        string Language { get; }
    }
}
