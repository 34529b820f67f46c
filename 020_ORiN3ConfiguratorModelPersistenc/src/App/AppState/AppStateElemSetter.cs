/*
 * Receives parsed application state while loading. The serializer asks GetChildDataSetter for the
 * setter of each top-level element and fills it, and AppStateDataHandler then reads the values
 * back through the public properties. Each element has one setter created up front, except
 * recently used projects, which get a new setter per entry. The file also registers the app-state
 * persistence types with the dependency injection container.
 */
using System.Collections.Generic;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.App.AppState;
using Design.ORiN3.Configurator.Model.Persistence.V1;
using Galvolix.CommonUtilities.IO.Persistence;
using Microsoft.Extensions.DependencyInjection;

namespace ORiN3.Configurator.Model.Persistence.App.AppState
{
    public class AppStateElemSetter : ElemSetterBase<AppStateElem>, IAppStateElemSetter
    {
        private readonly IDataInformationElemSetter _dataInformationElemSetter;
        private readonly IMainWindowStateElemSetter _mainWindowStateElemSetter;
        private readonly IProjectInformationElemSetter _projectInformationElemSetter;
        /// <summary>
        /// Starts empty and grows by one for each RecentlyUsedProjects entry the serializer
        /// requests, in request order.
        /// </summary>
        private readonly IList<IProjectInformationElemSetter> _projectInformationElemSetters;
        private readonly IUndoBufferStateElemSetter _undoBufferStateElemSetter;
        private readonly ITreeItemStateElemSetter _treeItemStateElemSetter;
        private readonly ILogPanelStateElemSetter _logPanelStateElemSetter;
        private readonly IPackageSourceStateElemSetter _packageSourceStateElemSetter;

        public IDataInformationElemSetter DataInformationElemSetter => _dataInformationElemSetter;
        public IMainWindowStateElemSetter MainWindowStateElemSetter => _mainWindowStateElemSetter;

        public IProjectInformationElemSetter LastUsedProjectElemSetter => _projectInformationElemSetter;
        public IList<IProjectInformationElemSetter> ProjectInformationElemSetters => _projectInformationElemSetters;
        public IUndoBufferStateElemSetter UndoBufferStateElemSetter => _undoBufferStateElemSetter;

        public ITreeItemStateElemSetter TreeItemStateElemSetter => _treeItemStateElemSetter;

        public ILogPanelStateElemSetter LogPanelStateElemSetter => _logPanelStateElemSetter;

        public IPackageSourceStateElemSetter PackageSourceStateElemSetter => _packageSourceStateElemSetter;

        public AppStateElemSetter()
        {
            // Every single-instance child setter exists from construction, so its properties can
            // be read even when the file lacks that element; they then hold whatever values that
            // setter starts with.
            _dataInformationElemSetter = new DataInformationElemSetter("AppStateElemCurrent");
            _mainWindowStateElemSetter = new MainWindowStateElemSetter();
            _undoBufferStateElemSetter = new UndoBufferStateElemSetter();
            _projectInformationElemSetter = new ProjectInformationElemSetter();
            _projectInformationElemSetters = new List<IProjectInformationElemSetter>();
            _treeItemStateElemSetter = new TreeItemStateElemSetter();
            _logPanelStateElemSetter = new LogPanelStateElemSetter();
            _packageSourceStateElemSetter = new PackageSourceStateElemSetter();
        }

        /// <summary>
        /// The cast to IDataSetter&lt;T&gt; throws InvalidCastException if the serializer asks with
        /// a T that does not match the child setter's element type.
        /// </summary>
        public override IDataSetter<T> GetChildDataSetter<T>(AppStateElem parentEnumElement)
        {
            switch (parentEnumElement)
            {
                case AppStateElem.CreatedDateTime:
                    {
                        return (IDataSetter<T>)DataInformationElemSetter;
                    }
                case AppStateElem.MainWindowState:
                    {
                        return (IDataSetter<T>)MainWindowStateElemSetter;
                    }
                case AppStateElem.LastUsedProject:
                    {
                        return (IDataSetter<T>)LastUsedProjectElemSetter;
                    }
                case AppStateElem.RecentlyUsedProjects:
                    {
                        // Unlike the other cases, this creates a new setter on every call. For a
                        // file with three recent projects, three calls add three setters to the
                        // list, and each one is filled separately.
                        IProjectInformationElemSetter projectInformationElemSetter = new ProjectInformationElemSetter();
                        ProjectInformationElemSetters.Add(projectInformationElemSetter);
                        return (IDataSetter<T>)projectInformationElemSetter;

                    }
                case AppStateElem.UndoBufferState:
                    {
                        return (IDataSetter<T>)UndoBufferStateElemSetter;
                    }
                case AppStateElem.TreeItemState:
                    {
                        return (IDataSetter<T>)TreeItemStateElemSetter;
                    }
                case AppStateElem.LogPanelState:
                    {
                        return (IDataSetter<T>)LogPanelStateElemSetter;
                    }
                case AppStateElem.PackageSourceState:
                    {
                        return (IDataSetter<T>)PackageSourceStateElemSetter;
                    }
                // Undefined and unknown elements are passed to the base class, which decides how
                // they are handled.
                case AppStateElem.Undefined:
                default:
                    return base.GetChildDataSetter<T>(parentEnumElement);
            }
        }
    }

    public static class AppStatePersistenceExtensions
    {
        /// <summary>
        /// Registers the creators and the handler as singletons, so one AppStateDataHandler, with
        /// its hash calculator, lives as long as the container. The container disposes it when the
        /// container itself is disposed.
        /// </summary>
        public static Microsoft.Extensions.DependencyInjection.IServiceCollection AddAppStatePersistenceService(this Microsoft.Extensions.DependencyInjection.IServiceCollection services)
        {
            return services.AddSingleton<IAppStateDataGetterCreator, AppStateDataGetterCreator>()
                .AddSingleton<IAppStateDataSetterCreator, AppStateDataSetterCreator>()
                .AddSingleton<IAppStateDataHandler, AppStateDataHandler>();
        }
    }

}
