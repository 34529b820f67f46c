/*
 * Loads and saves the application's persisted state. Loading reads a UTF-8 JSON file and lets the
 * serializer fill a tree of element setters, then copies each value from those setters into the
 * shared state vault. Saving goes the other way: it builds a getter tree over the same vault,
 * serializes it with the shared JSON formatter, hashes the UTF-8 bytes and replaces the target
 * file. The vault is the only state the two paths share. The hash calculator is owned here and
 * released in Dispose, so saving after disposal would use a disposed calculator.
 */
using System;
using System.IO.Abstractions;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Galvolix.CommonUtilities.IO.Abstractions;
using Galvolix.CommonUtilities.IO.Persistence;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Design.ORiN3.Configurator.Model.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.App.AppState;

namespace ORiN3.Configurator.Model.Persistence.App.AppState
{
    /// <summary>
    /// Implements IDisposable so that the HashCalculator created in the constructor can be
    /// released.
    /// </summary>
    internal class AppStateDataHandler : IAppStateDataHandler, IDisposable
    {
        private readonly IAppStateVault _appStateVault;
        private readonly IAppStateDataSetterCreator _dataSetterCreator;
        private readonly IAppStateDataGetterCreator _dataGetterCreator;
        private readonly IDockControlStateCreator _dockControlStateCreator;
        private readonly IDockingDataCreator _dockingDataCreator;
        private readonly IFileSystem _fileSystem;
        private readonly Serializer _serializer;
        private readonly HashCalculator _hashCalculator;
        /// <summary>
        /// Static, so one JSON formatter instance is shared by every handler and by both the load
        /// and save paths.
        /// </summary>
        private readonly static IFormatter _formatter = new JsonFormatter();
        /// <summary>
        /// Set once disposal has run, which makes later Dispose calls do nothing.
        /// </summary>
        private bool _disposedValue;

        public AppStateDataHandler(IAppStateVault appStateVault
            , IAppStateDataSetterCreator dataSetterCreator
            , IAppStateDataGetterCreator dataGetterCreator
            , IDockControlStateCreator dockControlStateCreator
            , IDockingDataCreator dockingDataCreator
            , IFileSystem fileSystem)
        {
            _appStateVault = appStateVault;
            _dataSetterCreator = dataSetterCreator;
            _dataGetterCreator = dataGetterCreator;
            _dockControlStateCreator = dockControlStateCreator;
            _dockingDataCreator = dockingDataCreator;
            _fileSystem = fileSystem;
            // The serializer and hash calculator are created here rather than injected, so this
            // instance owns them; the calculator is disposed in Dispose(bool).
            _serializer = new Serializer();
            _hashCalculator = new HashCalculator();
        }

        public async Task LoadAppStateAsync(IFileInfo fileInfo, CancellationToken token)
        {
            // Reads the whole file as UTF-8 text. The token is passed only to this read, so
            // cancellation cannot interrupt the steps after it.
            string json = await _fileSystem.File.ReadAllTextAsync(fileInfo.FullName, Encoding.UTF8, token).ConfigureAwait(false);
            Serializer serializer = new Serializer();
            IAppStateElemSetter projectElemSetter = _dataSetterCreator.CreateAppStateElemSetter();
            // The serializer walks the JSON and fills the setter tree through GetChildDataSetter
            // and Set. The vault is not touched until this returns, so a file that fails to parse
            // leaves the vault as it was.
            serializer.Deserialize(json, (IDataSetter<AppStateElem>)projectElemSetter, _formatter);
            // From here on, values are copied from the filled setters into the vault; an exception
            // part way through leaves the vault partly updated.
            _appStateVault.SetCreatedDateTime(projectElemSetter.DataInformationElemSetter.CreatedDateTime);
            LoadMainWindow(projectElemSetter.MainWindowStateElemSetter);
            // Enumerable.Reverse yields the entries from last to first without changing the list.
            // A file listing A, B, C adds C, then B, then A, so the first entry in the file is the
            // last one added to the vault.
            projectElemSetter.ProjectInformationElemSetters.Reverse().ToList().ForEach(x => _appStateVault.AddRecentlyUsedProject(x.ProjectFilePath));
            _appStateVault.SetLastUsedProject(projectElemSetter.LastUsedProjectElemSetter.ProjectFilePath);
            _appStateVault.UndoBufferSizeState.SetMaximumBufferSizePerKey(projectElemSetter.UndoBufferStateElemSetter.MaximumUndoBufferSizePerKey);
            _appStateVault.UndoBufferSizeState.SetGlobalMaximumUndoBufferSize(projectElemSetter.UndoBufferStateElemSetter.GlobalMaximumUndoBufferSize);
            _appStateVault.TreeItemState.SetMaxCount(projectElemSetter.TreeItemStateElemSetter.MaxCount);
            _appStateVault.LogPanelState.SetMaxCount(projectElemSetter.LogPanelStateElemSetter.MaxCount);
            _appStateVault.PackageSourceState.SetName(projectElemSetter.PackageSourceStateElemSetter.Name);
            _appStateVault.PackageSourceState.SetIncludePrerelease(projectElemSetter.PackageSourceStateElemSetter.IncludePrerelease);
            _appStateVault.PackageSourceState.SetIncludeIncompatible(projectElemSetter.PackageSourceStateElemSetter.IncludeIncompatible);
            // The stored flag has the opposite meaning: IncludeUninstalled true sets
            // ShowInstalledOnly false, and false sets it true.
            _appStateVault.PackageSourceState.SetShowInstalledOnly(!projectElemSetter.PackageSourceStateElemSetter.IncludeUninstalled);
        }

        /// <summary>
        /// Copies position, size and the maximized flag into the vault's main window state, then
        /// the splitter distances.
        /// </summary>
        private void LoadMainWindow(IMainWindowStateElemSetter setter)
        {
            _appStateVault.MainWindowState.SetTop(setter.Top);
            _appStateVault.MainWindowState.SetLeft(setter.Left);
            _appStateVault.MainWindowState.SetHeight(setter.Height);
            _appStateVault.MainWindowState.SetWidth(setter.Width);
            _appStateVault.MainWindowState.SetMaximized(setter.Maximized);
            LoadDockControlState(setter.DockControlStateElemSetter);
        }

        private void LoadDockControlState(IDockControlStateElemSetter setter)
        {
            _appStateVault.MainWindowState.DockControlState.SetBottomSplitterDistance(setter.BottomSplitterDistance);
            _appStateVault.MainWindowState.DockControlState.SetTopSplitterDistance(setter.TopSplitterDistance);
            _appStateVault.MainWindowState.DockControlState.SetLeftSplitterDistance(setter.LeftSplitterDistance);
            _appStateVault.MainWindowState.DockControlState.SetRightSplitterDistance(setter.RightSplitterDistance);
        }

        /// <summary>
        /// Any existing file is deleted once the content is serialized and hashed, and then a new
        /// file is created with the same name; a failure before that leaves the existing file.
        /// </summary>
        public async Task SaveAppStateAsync(IFileInfo fileInfo, CancellationToken token)
        {
            string json = _serializer.Serialize(_dataGetterCreator.CreateAppStateElemGetter(_appStateVault), _formatter);

            var jsonInBytes = Encoding.UTF8.GetBytes(json);
            var hash = _hashCalculator.Execute(jsonInBytes);

            await DeleteFileIfExistsAsync(fileInfo).ConfigureAwait(false);
            // The using declaration keeps the stream open until the method ends, so it is disposed
            // only after the awaited write completes.
            using var AppFileStream = _fileSystem.File.Create(fileInfo.FullName);

            await AppFileStream.WriteAsync(hash, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns true only when the file existed at the check and the delete call completed
        /// without throwing; a missing file is not an error.
        /// </summary>
        private static async Task<bool> DeleteFileIfExistsAsync(IFileInfo file)
        {
            if (file.Exists)
            {
                await file.SafeDeleteAsync().ConfigureAwait(false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Standard dispose pattern: the hash calculator is released only on the Dispose() path and
        /// not from the finalizer, because other managed objects may already be finalized by then.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _hashCalculator.Dispose();
                }
                _disposedValue = true;
            }
        }

        ~AppStateDataHandler()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // Cleanup has already run, so the finalizer does not need to run.
            GC.SuppressFinalize(this);
        }
    }
}
