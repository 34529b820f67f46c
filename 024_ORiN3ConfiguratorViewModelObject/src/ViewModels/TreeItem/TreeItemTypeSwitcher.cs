/*
 * Routes a tree item view model to the branch method that matches its runtime type and passes the
 * item already cast to that type. Each call invokes one branch method, and any unrecognised type
 * goes to CaseOfError.
 */
using Design.ORiN3.Configurator.ViewModel.ObjectExplorer;

namespace ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.TreeItem
{
    /// <summary>
    /// ツリーアイテムタイプ分岐オブジェクトと、ツリーアイテムビューモデルを引数に、ビューモデルの種類に応じたタイプ分岐メソッドへ分岐させる
    /// </summary>
    internal static class TreeItemTypeSwitcher
    {
        internal static void Execute(ITreeItemTypeBranch branch, ITreeItemViewModel treeItemViewModel)
        {
            // Cases are tested from top to bottom and the first matching type wins, so a derived
            // view model type must be listed before its base type.
            switch (treeItemViewModel)
            {
                case RemoteEngineTreeItemViewModel remoteEngineTreeItemViewModel:
                    branch.CaseOfRemoteEngine(remoteEngineTreeItemViewModel);
                    break;
                case RootObjectTreeItemViewModel rootObjectTreeItemViewModel:
                    branch.CaseOfRootObject(rootObjectTreeItemViewModel);
                    break;
                case ControllerTreeItemViewModel controllerTreeItemViewModel:
                    branch.CaseOfController(controllerTreeItemViewModel);
                    break;
                case EventTreeItemViewModel eventTreeItemViewModel:
                    branch.CaseOfEvent(eventTreeItemViewModel);
                    break;
                case FileTreeItemViewModel fileTreeItemViewModel:
                    branch.CaseOfFile(fileTreeItemViewModel);
                    break;
                case JobTreeItemViewModel jobTreeItemViewModel:
                    branch.CaseOfJob(jobTreeItemViewModel);
                    break;
                case ModuleTreeItemViewModel moduleTreeItemViewModel:
                    branch.CaseOfModule(moduleTreeItemViewModel);
                    break;
                case StreamTreeItemViewModel streamTreeItemViewModel:
                    branch.CaseOfStream(streamTreeItemViewModel);
                    break;
                case VariableTreeItemViewModel variableTreeItemViewModel:
                    branch.CaseOfVariable(variableTreeItemViewModel);
                    break;
                // A null treeItemViewModel matches none of the type patterns, so it also ends up
                // here and reaches CaseOfError as null.
                default:
                    branch.CaseOfError(treeItemViewModel);
                    break;
            }
        }
    }
}
