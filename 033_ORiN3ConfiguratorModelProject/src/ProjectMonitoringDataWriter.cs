/*
 * Saves the monitoring data held in the projects vault to .monitoring/monitoringdata.json under
 * the project root, the same path ProjectMonitoringDataReader loads from. When the folder is
 * missing it is created and marked hidden. The file writer then serializes an element getter built
 * over the vault's monitoring data. Cancellation and write errors are reported through the
 * returned result.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Monitoring;
using Design.ORiN3.Configurator.Model.Project;
using System;
using System.IO.Abstractions;
using System.Threading;
using System.Threading.Tasks;
using Galvolix.CommonUtilities.IO.Abstractions;
using Galvolix.CommonUtilities.IO.Persistence;


namespace ORiN3.Configurator.Model.Project
{
    internal class ProjectMonitoringDataWriter : IProjectMonitoringDataWriter
    {
        private IFileSystem FileSystem;
        private IFileWriter FileWriter;
        private IProjectsVault ProjectsVault;
        private IMonitoringDataGetterCreator MonitoringDataGetterCreator;

        private const string MonitoringDataFolderName = ".monitoring";
        private const string MonitoringDataFileName = "monitoringdata.json";
        public ProjectMonitoringDataWriter(IFileSystem fileSystem, IFileWriter fileWriter, IProjectsVault projectsVault, IMonitoringDataGetterCreator monitoringDataGetterCreator)
        {
            FileSystem = fileSystem;
            FileWriter = fileWriter;
            ProjectsVault = projectsVault;
            MonitoringDataGetterCreator = monitoringDataGetterCreator;
        }

        public async Task<ProjectDataWritingResult> WriteAsync(string projectRoot, CancellationToken cancellationToken)
        {
            // The getter is built before the try, so a failure creating it propagates to the
            // caller instead of becoming a notification.
            var dataGetter = MonitoringDataGetterCreator.CreateMonitoringDataElemGetter(ProjectsVault.GetMonitoringDataVault());
            var monitoringFolderPath = FileSystem.Path.Combine(projectRoot, MonitoringDataFolderName);
            var monitoringFolderInfo = FileSystem.DirectoryInfo.New(monitoringFolderPath);
            var filePath = FileSystem.Path.Combine(monitoringFolderPath, MonitoringDataFileName);

            var result = new ProjectDataWritingResult();
            try
            {
                // Only a newly created folder gets the Hidden attribute; an existing folder keeps
                // whatever attributes it has.
                if (!monitoringFolderInfo.Exists)
                {
                    await monitoringFolderInfo.SafeCreateAsync().ConfigureAwait(false);
                    // The assignment replaces the folder's attributes with Hidden alone rather
                    // than adding the flag.
                    monitoringFolderInfo.Attributes = System.IO.FileAttributes.Hidden;
                }
                await FileWriter.WriteAsync(filePath, dataGetter, cancellationToken).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                result.IsCanceled = true;
            }
            catch (Exception ex)
            {
                // Errors from folder creation, attribute setting or the write all end up here,
                // with the exception message appended.
                result.Notifications.Add(NotificationLevel.Error, "Cannot write monitoring data. " + ex.Message);
            }
            return result;
        }
    }
}
