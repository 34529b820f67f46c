/*
 * Implements IDockControlStateCreator by returning a new DockControlState on every call, so each
 * caller receives its own independent instance with the constructor's defaults.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.App;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Data.Creator;

/// <summary>
/// ドッキング用のデータクラス生成を担うビルダークラス
/// </summary>
public class DockControlStateCreator : IDockControlStateCreator {
    /// <summary>
    /// ドッキング用のDockControl状態クラスを作成する
    /// </summary>
    /// <returns>DockControl状態</returns>
    public IDockControlState CreateDockControlState() {
        return new DockControlState();
    }
}
