/*
 * Double dispatch over the tree's node types: an implementation keeps one piece of per-type logic
 * in one class and leaves its outcome in its own state, which the caller reads after the switch,
 * as ORiN3TreeItemViewModel reads GetORiN3ContainerBranch.ORiN3Container.
 */
using Design.ORiN3.Configurator.ViewModel.ObjectExplorer;

namespace ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.TreeItem
{
    /// <summary>
    /// ツリーアイテムタイプ分岐: <see cref="TreeItemTypeSwitcher"/> がビューモデルの種類ごとに呼び出す分岐メソッド
    /// </summary>
    internal interface ITreeItemTypeBranch
    {
        /// <summary>
        /// Each case receives the concrete view model type, so no cast is needed.
        /// </summary>
        void CaseOfRemoteEngine(RemoteEngineTreeItemViewModel vm);

        void CaseOfRootObject(RootObjectTreeItemViewModel vm);

        void CaseOfController(ControllerTreeItemViewModel vm);

        void CaseOfEvent(EventTreeItemViewModel vm);

        void CaseOfFile(FileTreeItemViewModel vm);

        void CaseOfJob(JobTreeItemViewModel vm);

        void CaseOfModule(ModuleTreeItemViewModel vm);

        void CaseOfStream(StreamTreeItemViewModel vm);

        void CaseOfVariable(VariableTreeItemViewModel vm);

        /// <summary>
        /// 上記のどれでもないビューモデル (null を含む)
        /// </summary>
        void CaseOfError(ITreeItemViewModel vm);
    }
}
