/*
 * Creates the project display state vault with a single factory method. The method builds a
 * ProjectDisplayStateVault around the injected messenger and stores the given default dock states
 * on it. Each call returns a new vault, and every vault from this creator shares the same
 * messenger.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Project;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Data.Project;
using CommunityToolkit.Mvvm.Messaging;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Data.Creator;

internal class ProjectDisplayStateCreator : IProjectDisplayStateCreator
{
    private readonly IMessenger _messenger;

    public ProjectDisplayStateCreator(IMessenger messenger)
    {
        _messenger = messenger;
    }

    /// <summary>
    /// プロジェクトのデータクラスを作成する
    /// </summary>
    /// <param name="defaultDockStates">デフォルトで表示するドッキング情報のリスト</param>
    /// <returns>プロジェクトのデータクラス</returns>
    public IProjectDisplayStateVault Create(IEnumerable<IDockState> defaultDockStates)
    {
        var result = new ProjectDisplayStateVault(_messenger);
        // The sequence is handed over as given; this method neither enumerates nor copies it.
        result.SetDefaultDockStates(defaultDockStates);

        return result;
    }
}
