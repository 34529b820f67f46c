/*
 * Visits a tree item, looks up that item's ORiN3 container by id and stores it in ORiN3Container
 * for the caller to read afterwards. Each CaseOf method picks the matching lookup on the shared
 * IORiN3Containers. The error case throws NotSupportedException. The remote-engine case leaves
 * ORiN3Container untouched, so it keeps null or the value from an earlier visit.
 */
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.ViewModel.ObjectExplorer;

namespace ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.TreeItem;

internal class GetORiN3ContainerBranch : ITreeItemTypeBranch
{
    private readonly IORiN3Containers _orin3Containers;
    /// <summary>
    /// Set only by the CaseOf methods and null until one of them assigns it.
    /// </summary>
    internal IORiN3Container ORiN3Container { get; private set; }

    public GetORiN3ContainerBranch(IORiN3Containers orin3Containers)
    {
        _orin3Containers = orin3Containers;
    }

    public void CaseOfController(ControllerTreeItemViewModel vm)
    {
        ORiN3Container = _orin3Containers.GetORiN3Controller(vm.Id);
    }

    public void CaseOfError(ITreeItemViewModel vm)
    {
        throw new NotSupportedException();
    }

    public void CaseOfEvent(EventTreeItemViewModel vm)
    {
        ORiN3Container = _orin3Containers.GetORiN3Event(vm.Id);
    }

    public void CaseOfFile(FileTreeItemViewModel vm)
    {
        ORiN3Container = _orin3Containers.GetORiN3File(vm.Id);
    }

    public void CaseOfJob(JobTreeItemViewModel vm)
    {
        ORiN3Container = _orin3Containers.GetORiN3Job(vm.Id);
    }

    public void CaseOfModule(ModuleTreeItemViewModel vm)
    {
        ORiN3Container = _orin3Containers.GetORiN3Module(vm.Id);
    }

    public void CaseOfRemoteEngine(RemoteEngineTreeItemViewModel vm)
    {
    }

    public void CaseOfRootObject(RootObjectTreeItemViewModel vm)
    {
        ORiN3Container = _orin3Containers.GetORiN3RootObject(vm.Id);
    }

    public void CaseOfStream(StreamTreeItemViewModel vm)
    {
        ORiN3Container = _orin3Containers.GetORiN3Stream(vm.Id);
    }

    public void CaseOfVariable(VariableTreeItemViewModel vm)
    {
        ORiN3Container = _orin3Containers.GetORiN3Variable(vm.Id);
    }
}
