/*
 * Loads a saved project from disk in two concurrent branches: one reads the project file under the
 * project root, and the other reads the ws/o3.json and ws/o3tree.json pair. Each file is read into
 * its setter through a hash-comparing file reader. Each file's outcome (hash mismatch,
 * cancellation, error notification) is caught locally and merged into one result. The projects
 * vault is untouched until that result's OnApplied event runs the handler. The handler then
 * replaces the current project, creates a workspace and an object container, and rebuilds the
 * object hierarchy by walking the tree file recursively and fetching each node's fields by Id from
 * the flat data file.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using System.IO.Abstractions;
using Design.ORiN3.Configurator.Model.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.V1;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.Telemetry;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Workspace;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Telemetry;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting;

namespace ORiN3.Configurator.Model.Project
{
    /// <summary>
    /// Two-phase reader. ReadAsync only fills setter objects and reports problems, and the
    /// OnApplied handler later turns those setters into vault data. The setters are the state that
    /// links the two phases.
    /// </summary>
    internal class ProjectSettingDataReader : DataReaderBase, IProjectSettingDataReader
    {
        /// <summary>
        /// Injected collaborators. The file system supplies path and file handling, the file reader
        /// fills setters, and the vault and creators build the in-memory project in the apply
        /// phase.
        /// </summary>
        private readonly IFileSystem fileSystem;
        private readonly IFileReader fileReader;
        private readonly IProjectsVault projectsVault;
        private readonly IProjectDataFactory projectDataFactory;
        private readonly IProjectSettingDataSetterCreator settingDataSetterCreator;
        private readonly IDiffKeyDataCreator diffKeyDataCreator;
        private readonly ITelemetryEndpointDataCreator telemetryEndpointDataCreator;

        public ProjectSettingDataReader(IFileSystem fileSystem, IFileReader fileReader, IProjectsVault projectsVault, IProjectDataFactory projectDataFactory, IProjectSettingDataSetterCreator settingDataSetterCreator, IDiffKeyDataCreator diffKeyDataCreator, ITelemetryEndpointDataCreator telemetryEndpointDataCreator)
        {
            this.fileSystem = fileSystem;
            this.fileReader = fileReader;
            this.projectsVault = projectsVault;
            this.projectDataFactory = projectDataFactory;
            this.settingDataSetterCreator = settingDataSetterCreator;
            this.diffKeyDataCreator = diffKeyDataCreator;
            this.telemetryEndpointDataCreator = telemetryEndpointDataCreator;
        }

        /// <summary>
        /// The three setters are created up front because two places use them. The read tasks fill
        /// them now, and the OnApplied closure captures them and reads their values later, possibly
        /// long after this method has returned.
        /// </summary>
        public async Task<ProjectDataReadingResult> ReadAsync(string projectRoot, string projectFile, CancellationToken cancellationToken)
        {
            var projectElemSetter = this.settingDataSetterCreator.CreateProjectDataElemSetter();
            var orin3DataElemSetter = this.settingDataSetterCreator.CreateORiN3ObjectsDataElemSetter();
            var orin3TreeElemSetter = this.settingDataSetterCreator.CreateORiN3ObjectsTreeElemSetter();

            // Both tasks are started before anything is awaited, so the project file and the
            // object files are read concurrently. The caller gets one combined result.
            var readingResultsSource = new[]
            {
                this.ReadProjectFileAsync(projectRoot, projectFile, projectElemSetter, cancellationToken),
                this.ReadORiN3FilesAsync(projectRoot, orin3DataElemSetter, orin3TreeElemSetter, cancellationToken),
            };
            // ConfigureAwait(false) lets the continuation run on any thread, which matters if the
            // caller blocks on this task from a single-threaded context.
            var readingResult = await Helper.MergeResultsAsync(readingResultsSource).ConfigureAwait(false);
            // The handler is registered here but runs only when the result's OnApplied event is
            // raised, so a caller can inspect notifications, cancellation or hash differences
            // first and never touch the vault.
            readingResult.OnApplied += () =>
            {
                // Rebuilds the project record from the values read into the project setter. Its
                // diff key is recreated from the Id and modification time stored in the nested
                // diff-key setter, not generated anew.
                var projectData = this.projectDataFactory.Create(
                    projectElemSetter.Id,
                    this.diffKeyDataCreator.CreateDiffKey(projectElemSetter.DiffKeyElemSetter.Id, projectElemSetter.DiffKeyElemSetter.ModificationDateTime),
                    projectElemSetter.Name,
                    projectElemSetter.Comment,
                    projectElemSetter.DataInformationElemSetter.CreatedDateTime);

                // The order of these calls matters. The current project's Id is fetched before the
                // new project is added, so the project that was current is the one removed. The
                // loaded project is then added and made current.
                this.projectsVault.RemoveProject(this.projectsVault.GetCurrentProject().Id);
                this.projectsVault.AddProject(projectData);
                this.projectsVault.ChangeCurrentProject(projectData.Id);

                // The workspace is keyed by the new project's Id, so it can only be created after
                // AddProject has registered that project.
                var workspaceData = this.projectsVault.CreateWorkspace(projectData.Id);

                // The object container takes its own Id, diff key and creation time from o3.json,
                // independently of the project file's values.
                var diffKeyData = this.diffKeyDataCreator.CreateDiffKey(orin3DataElemSetter.DiffKeyElemSetter.Id, orin3DataElemSetter.DiffKeyElemSetter.ModificationDateTime);
                var orin3ObjectsVault = this.projectsVault.CreateORiN3Objects(workspaceData.Id, orin3DataElemSetter.Id, diffKeyData, orin3DataElemSetter.DataInformationElemSetter.CreatedDateTime);
                // Top-level tree items hang directly off the container, which is passed both as
                // the vault that creates objects and as their parent.
                foreach (var orin3TreeItemElemSetter in orin3TreeElemSetter.ORiN3ObjectsTreeItemElemSetters)
                {
                    this.CreateChild(orin3ObjectsVault, orin3ObjectsVault, orin3DataElemSetter, orin3TreeItemElemSetter);
                }

                // Wait() blocks the handler until the word database refresh finishes. A failure
                // surfaces as an AggregateException from the event invocation. The token is the
                // one captured from ReadAsync.
                this.projectsVault.RefreshWordDBAsync(cancellationToken).Wait();
            };

            return readingResult;
        }

        /// <summary>
        /// Resolves the project file name against the project root and reads it into the project
        /// setter through the shared per-file reader.
        /// </summary>
        private async Task<ProjectDataReadingResult> ReadProjectFileAsync(string projectRoot, string projectFile, IProjectElemSetter dataSetter, CancellationToken cancellationToken)
        {
            var filePath = this.fileSystem.Path.Combine(projectRoot, projectFile);
            var readingResult = await this.ReadAsync(filePath, dataSetter, cancellationToken).ConfigureAwait(false);
            return readingResult;
        }

        private async Task<ProjectDataReadingResult> ReadORiN3FilesAsync(string projectRoot, IORiN3ObjectsDataElemSetter orin3DataElemSetter, IORiN3ObjectsTreeElemSetter orin3TreeElemSetter, CancellationToken cancellationToken)
        {
            // FileInfo objects are created only to obtain absolute paths. Both files sit at fixed
            // locations in the ws folder below the project root.
            var orin3FileInfo = this.fileSystem.FileInfo.New(this.fileSystem.Path.Combine(projectRoot, "ws", "o3.json"));
            var o3treeFileInfo = this.fileSystem.FileInfo.New(this.fileSystem.Path.Combine(projectRoot, "ws", "o3tree.json"));
            // The data file and the tree file are read concurrently into separate setters. Nothing
            // links them at this point; CreateChild later pairs tree nodes with data entries by
            // Id.
            var readingResultsSource = new[]
            {
                this.ReadAsync(orin3FileInfo.FullName, orin3DataElemSetter, cancellationToken),
                this.ReadAsync(o3treeFileInfo.FullName, orin3TreeElemSetter, cancellationToken),
            };

            var readingResult = await Helper.MergeResultsAsync(readingResultsSource).ConfigureAwait(false);
            return readingResult;
        }

        /// <summary>
        /// Per-file reader that never lets an exception escape, so one bad file cannot abort the
        /// merged read. Every outcome is recorded on a fresh result object instead.
        /// </summary>
        private async Task<ProjectDataReadingResult> ReadAsync<T>(string filePath, IFileDataSetter<T> dataSetter, CancellationToken cancellationToken)
            where T : struct, Enum
        {
            var result = new ProjectDataReadingResult();
            try
            {
                // The reader fills the setter and reports whether the file's hash matched. A
                // mismatch is stored inverted as HasHashDifference, so true means the content
                // differs.
                var hashMatched = await this.fileReader.ReadAsyncWithHashComparison(filePath, dataSetter, cancellationToken).ConfigureAwait(false);
                result.HasHashDifference = !hashMatched;
                // The version check runs only after a successful read and receives just the file
                // name. For example, "C:/p/ws/o3tree.json" becomes "o3tree.json".
                CheckFileVersion(dataSetter, result, Path.GetFileName(filePath));
            }
            catch (OperationCanceledException)
            {
                // This catch precedes the general one, so cancellation sets IsCanceled instead of
                // being reported as an error notification.
                result.IsCanceled = true;
            }
            catch (Exception ex)
            {
                // Any other failure, such as a missing file or bad content, becomes an Error
                // notification that names the full path. The result is still returned normally.
                result.Notifications.Add(Design.ORiN3.Configurator.Model.Project.NotificationLevel.Error, Helper.BuildExceptionMessage(filePath, ex));
            }

            return result;
        }

        /// <summary>
        /// Recursive dispatcher over one tree node. RemoteEngine, ProviderRoot, Controller and
        /// Module nodes create their object and then descend into their children. Variable, Event,
        /// File, Job and Stream nodes create their object and do not descend. Any other type throws
        /// NotImplementedException, which aborts the apply handler partway through.
        /// </summary>
        private void CreateChild(IORiN3ObjectsVault orin3ObjectsVault, IORiN3ParentData parentData, IORiN3ObjectsDataElemSetter dataElemSetter, IORiN3ObjectsTreeItemElemSetter treeElemSetter)
        {
            switch (treeElemSetter.ObjectType)
            {
                case ORiN3ObjectType.RemoteEngine:
                    this.CreateRemoteEngineData(orin3ObjectsVault, parentData, dataElemSetter, treeElemSetter);
                    break;
                case ORiN3ObjectType.ProviderRoot:
                    this.CreateProviderRootData(orin3ObjectsVault, parentData, dataElemSetter, treeElemSetter);
                    break;
                case ORiN3ObjectType.Controller:
                    this.CreateControllerData(orin3ObjectsVault, parentData, dataElemSetter, treeElemSetter);
                    break;
                case ORiN3ObjectType.Module:
                    this.CreateModuleData(orin3ObjectsVault, parentData, dataElemSetter, treeElemSetter);
                    break;
                case ORiN3ObjectType.Variable:
                    CreateVariableData(orin3ObjectsVault, parentData, dataElemSetter, treeElemSetter);
                    break;
                case ORiN3ObjectType.Event:
                    CreateEventData(orin3ObjectsVault, parentData, dataElemSetter, treeElemSetter);
                    break;
                case ORiN3ObjectType.File:
                    CreateFileData(orin3ObjectsVault, parentData, dataElemSetter, treeElemSetter);
                    break;
                case ORiN3ObjectType.Job:
                    CreateJobData(orin3ObjectsVault, parentData, dataElemSetter, treeElemSetter);
                    break;
                case ORiN3ObjectType.Stream:
                    CreateStreamData(orin3ObjectsVault, parentData, dataElemSetter, treeElemSetter);
                    break;
                default:
                    throw new NotImplementedException();
            }
        }
        
        private void CreateRemoteEngineData(IORiN3ObjectsVault orin3ObjectsVault, IORiN3ParentData parentData, IORiN3ObjectsDataElemSetter dataDataSetter, IORiN3ObjectsTreeItemElemSetter treeDataSetter)
        {
            // Each Create method follows the same pattern. The parent must implement the retainer
            // interface for this object kind, or InvalidOperationException is thrown, so the tree
            // file's nesting must match what each parent type accepts.
            var retainer = parentData as IORiN3Retainer;
            if (retainer == null)
            {
                throw new InvalidOperationException();
            }

            // First throws InvalidOperationException when o3.json has no entry with this tree
            // node's Id. If Ids are duplicated, the earliest entry wins.
            var dataSetter = dataDataSetter.ORiN3RemoteEngineElemSetters.First(it => it.Id == treeDataSetter.Id);
            var data = orin3ObjectsVault.CreateORiN3(dataSetter.Id, dataSetter.Name, dataSetter.Comment, dataSetter.Host, dataSetter.Port, dataSetter.ManualPort, dataSetter.ManualPortSpecified, dataSetter.Protocol, dataSetter.CertificateFile, dataSetter.CertificatePassword);
            // The object is attached to its parent before its children are built, so every
            // recursive call receives a parent that is already part of the hierarchy.
            retainer.AddORiN3DataWithoutUpdatingDiffKey(data);
            // Each child becomes a recursive call with the new object as its parent, while the
            // same data setter is used at every depth to look up fields by Id.
            foreach (var x in treeDataSetter.ORiN3ObjectsTreeItemElemSetters)
            {
                this.CreateChild(orin3ObjectsVault, data, dataDataSetter, x);
            }
        }

        private void CreateProviderRootData(IORiN3ObjectsVault orin3ObjectsVault, IORiN3ParentData parentData, IORiN3ObjectsDataElemSetter dataDataSetter, IORiN3ObjectsTreeItemElemSetter treeDataSetter)
        {
            // Provider roots require a parent that implements IORiN3RootObjectRetainer. In the
            // shown code that parent is typically a remote engine built one level up.
            var retainer = parentData as IORiN3RootObjectRetainer;
            if (retainer == null)
            {
                throw new InvalidOperationException();
            }

            var dataSetter = dataDataSetter.ORiN3RootObjectElemSetters.First(it => it.Id == treeDataSetter.Id);
            // The telemetry endpoints and extensions are passed as deferred LINQ sequences. The
            // endpoint creator runs only when CreateRootObject enumerates them, and it runs again
            // on every further enumeration.
            var data = orin3ObjectsVault.CreateRootObject(dataSetter.Id, dataSetter.Name, dataSetter.IsEnabled, dataSetter.Comment, dataSetter.ORiN3ObjectName, dataSetter.ProviderId, dataSetter.Version, dataSetter.Host, dataSetter.PortAutoAllocationEnabled, dataSetter.Port, dataSetter.IsThreadSafeMode, dataSetter.UseRemoteEngineTelemetrySetting, dataSetter.LogLevel, dataSetter.Protocol, dataSetter.SpecifyCertificate, dataSetter.CertificateFile, dataSetter.CertificatePassword, dataSetter.TelemetryEndpointElemSetters.Select(x => this.telemetryEndpointDataCreator.CreateTelemetryEndpointData(x.Uri, x.ProxyAddress, x.ProxySetting, x.TelemetryTypeFlag, x.ProtocolType)), dataSetter.ExtensionElemSetters.Select(x => new KeyValuePair<string, string>(x.Key, x.Value)));
            retainer.AddORiN3RootObjectDataWithoutUpdatingDiffKey(data);
            // Children of a provider root are created against the root object itself as their
            // parent.
            foreach (var x in treeDataSetter.ORiN3ObjectsTreeItemElemSetters)
            {
                this.CreateChild(orin3ObjectsVault, data, dataDataSetter, x);
            }
        }

        private void CreateControllerData(IORiN3ObjectsVault orin3ObjectsVault, IORiN3ParentData parentData, IORiN3ObjectsDataElemSetter dataDataSetter, IORiN3ObjectsTreeItemElemSetter treeDataSetter)
        {
            // Controllers need a parent implementing IORiN3ControllerRetainer. Otherwise loading
            // stops with InvalidOperationException.
            var retainer = parentData as IORiN3ControllerRetainer;
            if (retainer == null)
            {
                throw new InvalidOperationException();
            }

            // The lookup is by Id only, so a controller node in the tree can pick up any
            // controller entry from o3.json that carries the same Id.
            var dataSetter = dataDataSetter.ORiN3ControllerElemSetters.First(it => it.Id == treeDataSetter.Id);
            var data = orin3ObjectsVault.CreateController(dataSetter.Id, dataSetter.Name, dataSetter.IsEnabled, dataSetter.Comment, dataSetter.ORiN3ObjectName, dataSetter.Type, dataSetter.Option, dataSetter.Tag);
            retainer.AddORiN3ControllerDataWithoutUpdatingDiffKey(data);
            foreach (var x in treeDataSetter.ORiN3ObjectsTreeItemElemSetters)
            {
                this.CreateChild(orin3ObjectsVault, data, dataDataSetter, x);
            }
        }

        /// <summary>
        /// Modules recurse like controllers, so modules can nest inside modules when the parent
        /// implements IORiN3ModuleRetainer.
        /// </summary>
        private void CreateModuleData(IORiN3ObjectsVault orin3ObjectsVault, IORiN3ParentData parentData, IORiN3ObjectsDataElemSetter dataDataSetter, IORiN3ObjectsTreeItemElemSetter treeDataSetter)
        {
            var retainer = parentData as IORiN3ModuleRetainer;
            if (retainer == null)
            {
                throw new InvalidOperationException();
            }

            var dataSetter = dataDataSetter.ORiN3ModuleElemSetters.First(it => it.Id == treeDataSetter.Id);
            var data = orin3ObjectsVault.CreateModule(dataSetter.Id, dataSetter.Name, dataSetter.IsEnabled, dataSetter.Comment, dataSetter.ORiN3ObjectName, dataSetter.Type, dataSetter.Option, dataSetter.Tag);
            retainer.AddORiN3ModuleDataWithoutUpdatingDiffKey(data);
            foreach (var x in treeDataSetter.ORiN3ObjectsTreeItemElemSetters)
            {
                this.CreateChild(orin3ObjectsVault, data, dataDataSetter, x);
            }
        }

        /// <summary>
        /// Leaf creators are static because they use only their arguments. They add the object to
        /// the parent and stop without visiting any tree children.
        /// </summary>
        private static void CreateVariableData(IORiN3ObjectsVault orin3ObjectsVault, IORiN3ParentData parentData, IORiN3ObjectsDataElemSetter dataDataSetter, IORiN3ObjectsTreeItemElemSetter treeDataSetter)
        {
            var retainer = parentData as IORiN3VariableRetainer;
            if (retainer == null)
            {
                throw new InvalidOperationException();
            }

            var dataSetter = dataDataSetter.ORiN3VariableElemSetters.First(it => it.Id == treeDataSetter.Id);
            // Variables are the only leaf kind that carries a ValueType in addition to the common
            // type, option and tag fields.
            var data = orin3ObjectsVault.CreateVariable(dataSetter.Id, dataSetter.Name, dataSetter.IsEnabled, dataSetter.Comment, dataSetter.ORiN3ObjectName, dataSetter.Type, dataSetter.Option, dataSetter.ValueType, dataSetter.Tag);
            retainer.AddORiN3VariableDataWithoutUpdatingDiffKey(data);
        }

        private static void CreateEventData(IORiN3ObjectsVault orin3ObjectsVault, IORiN3ParentData parentData, IORiN3ObjectsDataElemSetter dataDataSetter, IORiN3ObjectsTreeItemElemSetter treeDataSetter)
        {
            var retainer = parentData as IORiN3EventRetainer;
            if (retainer == null)
            {
                throw new InvalidOperationException();
            }

            // Events are looked up in their own collection, so an Id that exists only in another
            // kind's collection still makes First throw.
            var dataSetter = dataDataSetter.ORiN3EventElemSetters.First(it => it.Id == treeDataSetter.Id);
            var data = orin3ObjectsVault.CreateEvent(dataSetter.Id, dataSetter.Name, dataSetter.IsEnabled, dataSetter.Comment, dataSetter.ORiN3ObjectName, dataSetter.Type, dataSetter.Option, dataSetter.Tag);
            retainer.AddORiN3EventDataWithoutUpdatingDiffKey(data);
        }

        private static void CreateFileData(IORiN3ObjectsVault orin3ObjectsVault, IORiN3ParentData parentData, IORiN3ObjectsDataElemSetter dataDataSetter, IORiN3ObjectsTreeItemElemSetter treeDataSetter)
        {
            var retainer = parentData as IORiN3FileRetainer;
            if (retainer == null)
            {
                throw new InvalidOperationException();
            }

            // Files follow the same lookup, create and attach steps, with IORiN3FileRetainer as
            // the required parent capability.
            var dataSetter = dataDataSetter.ORiN3FileElemSetters.First(it => it.Id == treeDataSetter.Id);
            var data = orin3ObjectsVault.CreateFile(dataSetter.Id, dataSetter.Name, dataSetter.IsEnabled, dataSetter.Comment, dataSetter.ORiN3ObjectName, dataSetter.Type, dataSetter.Option, dataSetter.Tag);
            retainer.AddORiN3FileDataWithoutUpdatingDiffKey(data);
        }

        private static void CreateJobData(IORiN3ObjectsVault orin3ObjectsVault, IORiN3ParentData parentData, IORiN3ObjectsDataElemSetter dataDataSetter, IORiN3ObjectsTreeItemElemSetter treeDataSetter)
        {
            var retainer = parentData as IORiN3JobRetainer;
            if (retainer == null)
            {
                throw new InvalidOperationException();
            }

            // Jobs require a parent implementing IORiN3JobRetainer. Otherwise
            // InvalidOperationException is thrown before any lookup happens.
            var dataSetter = dataDataSetter.ORiN3JobElemSetters.First(it => it.Id == treeDataSetter.Id);
            var data = orin3ObjectsVault.CreateJob(dataSetter.Id, dataSetter.Name, dataSetter.IsEnabled, dataSetter.Comment, dataSetter.ORiN3ObjectName, dataSetter.Type, dataSetter.Option, dataSetter.Tag);
            retainer.AddORiN3JobDataWithoutUpdatingDiffKey(data);
        }

        private static void CreateStreamData(IORiN3ObjectsVault orin3ObjectsVault, IORiN3ParentData parentData, IORiN3ObjectsDataElemSetter dataDataSetter, IORiN3ObjectsTreeItemElemSetter treeDataSetter)
        {
            var retainer = parentData as IORiN3StreamRetainer;
            if (retainer == null)
            {
                throw new InvalidOperationException();
            }

            // Streams finish the leaf set. Like the other leaves, the stream is attached to its
            // parent and no further recursion happens from this node.
            var dataSetter = dataDataSetter.ORiN3StreamElemSetters.First(it => it.Id == treeDataSetter.Id);
            var data = orin3ObjectsVault.CreateStream(dataSetter.Id, dataSetter.Name, dataSetter.IsEnabled, dataSetter.Comment, dataSetter.ORiN3ObjectName, dataSetter.Type, dataSetter.Option, dataSetter.Tag);
            retainer.AddORiN3StreamDataWithoutUpdatingDiffKey(data);
        }
    }
}
