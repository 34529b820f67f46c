/*
 * Gives project file readers a shared check that adds an error notification to a reading result
 * when a file's data-information version is above 1, naming the file and that version.
 */
using Design.ORiN3.Configurator.Model.Persistence.V1;
using Design.ORiN3.Configurator.Model.Project;
using ORiN3.Configurator.Model.Project.Properties;

namespace ORiN3.Configurator.Model.Project;

internal abstract class DataReaderBase
{
    protected static void CheckFileVersion<T>(IFileDataSetter<T> dataSetter, ProjectDataReadingResult result, string fileName)
    {
        if (1 < dataSetter.DataInformationElemSetter.Version)
        {
            result.Notifications.Add(NotificationLevel.Error, $"{Resources.Message_UnsupportedFileVersion} [{fileName}: {dataSetter.DataInformationElemSetter.Version}]");
        }
    }
}
