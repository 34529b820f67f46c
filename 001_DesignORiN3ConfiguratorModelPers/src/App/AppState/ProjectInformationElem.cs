/*
 * Defines the one element of a project entry, the file path, with SizeLimit.ProjectPathSize (260).
 * FilePath is an alias sharing value 0.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.V1;


namespace Design.ORiN3.Configurator.Model.Persistence.App.AppState
{
    public enum ProjectInformationElem
    {
        [DataAttribute.StringValue(SizeLimit.ProjectPathSize)]
        ProjectFilePath
        // Alias of ProjectFilePath.
        , [DataAttribute.StringValue(SizeLimit.ProjectPathSize)] FilePath = ProjectFilePath
    }
}
