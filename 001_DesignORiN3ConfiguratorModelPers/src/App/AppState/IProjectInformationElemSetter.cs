/*
 * Exposes the project file path read for one ProjectInformationElem, whichever alias named it.
 */
using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.App.AppState
{
    public interface IProjectInformationElemSetter : IDataSetter<ProjectInformationElem>
    {
        string ProjectFilePath { get; }
    }
}
