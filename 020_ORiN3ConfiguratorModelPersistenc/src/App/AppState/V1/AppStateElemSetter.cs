/*
 * Holds the result of deserializing V1 application state, with one sub-setter per section that the
 * serializer reaches through GetChildDataSetter. Most sections have a single setter created in the
 * constructor and returned every time. Project information works differently: each request creates
 * a new setter and appends it to a list, so the list ends up in file order. Elements not listed go
 * to ElemSetterBase.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.App.AppState;
using Design.ORiN3.Configurator.Model.Persistence.App.AppState.V1;
using AppStateElem = Design.ORiN3.Configurator.Model.Persistence.App.AppState.V1.AppStateElem;
using IAppStateElemSetter = Design.ORiN3.Configurator.Model.Persistence.App.AppState.V1.IAppStateElemSetter;
using IPackageSourceStateElemSetter = Design.ORiN3.Configurator.Model.Persistence.App.AppState.V1.IPackageSourceStateElemSetter;
using Design.ORiN3.Configurator.Model.Persistence.V1;

namespace ORiN3.Configurator.Model.Persistence.App.AppState.V1;

public class AppStateElemSetter : ElemSetterBase<AppStateElem>, IAppStateElemSetter
{
    public IDataInformationElemSetter DataInformationElemSetter { get; } 

    public IMainWindowStateElemSetter MainWindowStateElemSetter { get; } 

    public IProjectInformationElemSetter LastUsedProjectElemSetter { get; } 

    public IList<IProjectInformationElemSetter> ProjectInformationElemSetters { get; } 

    public IUndoBufferStateElemSetter UndoBufferStateElemSetter { get; }

    public ITreeItemStateElemSetter TreeItemStateElemSetter { get; }

    public ILogPanelStateElemSetter LogPanelStateElemSetter { get; }

    public IPackageSourceStateElemSetter PackageSourceStateElemSetter { get; }

    public AppStateElemSetter()
    {
        // The data information setter is given the name AppStateElemV1, which ties it to this V1
        // element layout.
        this.DataInformationElemSetter = new DataInformationElemSetter("AppStateElemV1");
        this.MainWindowStateElemSetter = new MainWindowStateElemSetter();
        this.UndoBufferStateElemSetter = new UndoBufferStateElemSetter();
        this.LastUsedProjectElemSetter = new ProjectInformationElemSetter();
        // Starts empty and grows by one for each ProjectInformation element the serializer meets.
        this.ProjectInformationElemSetters = new List<IProjectInformationElemSetter>();
        this.TreeItemStateElemSetter = new TreeItemStateElemSetter();
        this.LogPanelStateElemSetter = new LogPanelStateElemSetter();
        this.PackageSourceStateElemSetter = new PackageSourceStateElemSetter();
    }

    public override IDataSetter<T> GetChildDataSetter<T>(AppStateElem parentEnumElement) => parentEnumElement switch
    {
        AppStateElem.DataInformation => (IDataSetter<T>)this.DataInformationElemSetter,
        AppStateElem.MainWindowState => (IDataSetter<T>)this.MainWindowStateElemSetter,
        AppStateElem.LastProjectInformation => (IDataSetter<T>)this.LastUsedProjectElemSetter,
        AppStateElem.ProjectInformation => new Func<IDataSetter<T>>(() =>
        {
            var setter = new ProjectInformationElemSetter();
            this.ProjectInformationElemSetters.Add(setter);
            return (IDataSetter<T>)setter;
        })(),
        AppStateElem.UndoBufferState => (IDataSetter<T>)this.UndoBufferStateElemSetter,
        AppStateElem.TreeItemState => (IDataSetter<T>)this.TreeItemStateElemSetter,
        AppStateElem.LogPanelState => (IDataSetter<T>)this.LogPanelStateElemSetter,
        AppStateElem.PackageSourceState => (IDataSetter<T>)this.PackageSourceStateElemSetter,
        _ => base.GetChildDataSetter<T>(parentEnumElement),
    };
}
