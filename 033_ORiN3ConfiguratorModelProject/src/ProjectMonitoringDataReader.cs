/*
 * Loads a project's monitoring groups from .monitoring/monitoringdata.json under the project root.
 * The file is first read into an element setter and the version check runs. Building groups from
 * the setter and storing them in the projects vault is deferred to the result's OnApplied event,
 * so the vault changes only when the caller applies the result. Failures inside the read are
 * reported through the returned result.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Monitoring;
using Design.ORiN3.Configurator.Model.Project;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Abstractions;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Galvolix.CommonUtilities.IO.Persistence;


namespace ORiN3.Configurator.Model.Project
{
    internal class ProjectMonitoringDataReader : DataReaderBase, IProjectMonitoringDataReader
    {
        private ILogger<ProjectMonitoringDataReader> Logger;
        private IFileSystem FileSystem;
        private IFileReader FileReader;
        private IProjectsVault ProjectsVault;
        private IMonitoringDataSetterCreator MonitoringDataSetterCreator;
        private IMonitoringDataCreator MonitoringDataCreator;

        /// <summary>
        /// These must match the names ProjectMonitoringDataWriter uses, or saved data would not be
        /// found on the next load.
        /// </summary>
        private const string MonitoringDataFolderName = ".monitoring";
        private const string MonitoringDataFileName = "monitoringdata.json";

        public ProjectMonitoringDataReader(ILogger<ProjectMonitoringDataReader> logger, IFileSystem fileSystem, IFileReader fileReader,
            IProjectsVault projectsVault, IMonitoringDataSetterCreator monitoringDataSetterCreator, IMonitoringDataCreator monitoringDataCreator)
        {
            Logger = logger;
            FileSystem = fileSystem;
            FileReader = fileReader;
            ProjectsVault = projectsVault;
            MonitoringDataSetterCreator = monitoringDataSetterCreator;
            MonitoringDataCreator = monitoringDataCreator;
        }

        public async Task<ProjectDataReadingResult> ReadAsync(string projectRoot, CancellationToken cancellationToken)
        {
            var dataSetter = MonitoringDataSetterCreator.CreateMonitoringDataElemSetter();
            var filePath = FileSystem.Path.Combine(projectRoot, MonitoringDataFolderName, MonitoringDataFileName);

            var result = new ProjectDataReadingResult();
            try
            {
                await FileReader.ReadAsync(filePath, dataSetter, cancellationToken).ConfigureAwait(false);
                CheckFileVersion(dataSetter, result, MonitoringDataFileName);

                // The handler captures dataSetter, so the parsed contents stay alive until the
                // event fires.
                result.OnApplied += () =>
                {
                    try
                    {
                        // ToArray forces every group and target to be created here, inside the
                        // try, so creator exceptions are caught below instead of escaping later
                        // through a lazy sequence.
                        var monitoringGroups = dataSetter.MonitoringGroupElemSetters.Select(group =>
                        {
                            return MonitoringDataCreator.CreateMonitoringGroup(group.Id, group.Index, group.AutoSampling, group.Interval,
                                new List<IMonitoringTarget>(group.MonitoringTargetElemSetters.Select(target =>
                                    MonitoringDataCreator.CreateMonitoringTarget(target.Id, target.Name))));
                        }).ToArray();
                        var monitoringDataVault = ProjectsVault.GetMonitoringDataVault();
                        monitoringDataVault.SetMonitoringGroups(monitoringGroups);
                        // This runs after the groups are stored; if it throws, the catch below
                        // replaces the groups just stored with an empty set.
                        monitoringDataVault.SetCreatedDateTime(dataSetter.DataInformationElemSetter.CreatedDateTime);
                    }
                    catch (Exception ex)
                    {
                        // On any failure the groups are reset to empty rather than left partly
                        // applied; the created date-time is not set.
                        ProjectsVault.GetMonitoringDataVault().SetMonitoringGroups(Array.Empty<IMonitoringGroup>());
                        Logger.LogWarning("Failed to apply variable monitoring data.{NewLine}{Message}", Environment.NewLine, ex.Message);
                    }
                };
            }
            catch (OperationCanceledException)
            {
                result.IsCanceled = true;
            }
            catch (IOException ex) when (ex is FileNotFoundException or DirectoryNotFoundException)
            {
                Logger.LogInformation(ex.Message);
            }
            catch (Exception ex)
            {
                // Any other failure, including one thrown by CheckFileVersion, becomes an error
                // notification, and no handler is attached.
                result.Notifications.Add(NotificationLevel.Error, Helper.BuildExceptionMessage(filePath, ex));
            }
            return result;
        }
    }
}
