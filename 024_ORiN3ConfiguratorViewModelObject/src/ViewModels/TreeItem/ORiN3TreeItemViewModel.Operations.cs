/*
 * Gives ORiN3 tree nodes two kinds of operation. The Add methods resolve the child view model of
 * the matching kind from the service provider and hand AddChild a factory and an initialiser that
 * calls Init with the id and the parent getter. Create, CreateAll and Delete each pass one
 * container call and a failure message to ExecuteOnContainer, which finds this node's container
 * through the type switcher and runs the call behind the busy dialog. Create and CreateAll are
 * virtual and share one failure message; Delete is not virtual.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using ORiN3.Configurator.ViewModel.ObjectExplorer.Properties;
using Prism.Services.Dialogs;

namespace ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.TreeItem;

public abstract partial class ORiN3TreeItemViewModel<T>
{
    #region Child nodes
    /// <summary>
    /// 子ノードを 1 つ追加する。子ノードは親データを <paramref name="parentGetter"/> で毎回引き直す。
    /// </summary>
    protected void AddController(IId<IORiN3ControllerData> id, Func<IORiN3ObjectsData, IORiN3ControllerRetainer> parentGetter)
        => AddChild(() => _serviceProvider.GetRequiredService<ControllerTreeItemViewModel>(), it => it.Init(id, parentGetter));

    /// <summary>
    /// Same shape for each kind: only the view model type, the id type and the retainer type
    /// returned by the parent getter change, so a new kind needs a view model registered in the
    /// service provider and an Init with this signature.
    /// </summary>
    protected void AddModule(IId<IORiN3ModuleData> id, Func<IORiN3ObjectsData, IORiN3ModuleRetainer> parentGetter)
        => AddChild(() => _serviceProvider.GetRequiredService<ModuleTreeItemViewModel>(), it => it.Init(id, parentGetter));

    protected void AddVariable(IId<IORiN3VariableData> id, Func<IORiN3ObjectsData, IORiN3VariableRetainer> parentGetter)
        => AddChild(() => _serviceProvider.GetRequiredService<VariableTreeItemViewModel>(), it => it.Init(id, parentGetter));

    protected void AddEvent(IId<IORiN3EventData> id, Func<IORiN3ObjectsData, IORiN3EventRetainer> parentGetter)
        => AddChild(() => _serviceProvider.GetRequiredService<EventTreeItemViewModel>(), it => it.Init(id, parentGetter));

    protected void AddFile(IId<IORiN3FileData> id, Func<IORiN3ObjectsData, IORiN3FileRetainer> parentGetter)
        => AddChild(() => _serviceProvider.GetRequiredService<FileTreeItemViewModel>(), it => it.Init(id, parentGetter));

    protected void AddJob(IId<IORiN3JobData> id, Func<IORiN3ObjectsData, IORiN3JobRetainer> parentGetter)
        => AddChild(() => _serviceProvider.GetRequiredService<JobTreeItemViewModel>(), it => it.Init(id, parentGetter));

    protected void AddStream(IId<IORiN3StreamData> id, Func<IORiN3ObjectsData, IORiN3StreamRetainer> parentGetter)
        => AddChild(() => _serviceProvider.GetRequiredService<StreamTreeItemViewModel>(), it => it.Init(id, parentGetter));
    #endregion

    #region Live object (create / delete)
    /// <summary>
    /// このノードのオブジェクトをプロバイダー上に生成する。
    /// </summary>
    protected virtual void Create()
        => ExecuteOnContainer((container, token) => container.CreateAsync(token), Resources.Message_FailedToCreate);

    /// <summary>
    /// このノードと子孫のオブジェクトをプロバイダー上に生成する。
    /// </summary>
    protected virtual void CreateAll()
        => ExecuteOnContainer((container, token) => container.CreateAllAsync(token), Resources.Message_FailedToCreate);

    /// <summary>
    /// このノードのオブジェクトをプロバイダー上から削除する (プロジェクトのデータは残る)。
    /// </summary>
    protected void Delete()
        => ExecuteOnContainer((container, token) => container.DeleteAsync(token), Resources.Message_FailedToDelete);

    /// <summary>
    /// The container of this node is found the same way the explorer panel finds it (GetORiN3ContainerBranch);
    /// the call runs behind the busy dialog and a failure is shown with its exception.
    /// </summary>
    private void ExecuteOnContainer(Func<IORiN3Container, CancellationToken, Task> action, string failedMessage)
    {
        var branch = new GetORiN3ContainerBranch(_orin3Containers);
        // The switcher calls the branch case for this node's concrete type, and that case stores
        // the container it finds in _orin3Containers.
        TreeItemTypeSwitcher.Execute(branch, this);
        var container = branch.ORiN3Container;

        // The action runs inside the busy dialog with the dialog's cancellation token;
        // ConfigureAwait(false) lets it continue without returning to the UI thread's context.
        var result = _busyDialogService.Show(async cancellationToken => await action(container, cancellationToken).ConfigureAwait(false), false);
        // Abort is taken as failure, and the exception is read from the result's parameters; the
        // message shown is the one the caller passed in.
        if (result.Result == ButtonResult.Abort)
        {
            _messageBoxService.ShowError(failedMessage, result.Parameters.GetData<Exception>());
        }
    }
    #endregion
}
