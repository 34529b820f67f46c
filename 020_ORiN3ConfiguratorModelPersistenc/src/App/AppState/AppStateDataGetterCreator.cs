/*
 * Factory that gives callers the application state element getter through the
 * IDataGetter<AppStateElem> interface. Each call wraps the given vault in a new
 * AppStateElemGetter.
 */
using System.IO.Abstractions;
using System.Runtime.CompilerServices;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.App.AppState;
using Design.ORiN3.Configurator.Model.Data.App.AppState;

namespace ORiN3.Configurator.Model.Persistence.App.AppState;

/// <summary>
/// アプリケーション設定取得クラスのファクトリ
/// </summary>
public class AppStateDataGetterCreator : IAppStateDataGetterCreator
{
    /// <summary>
    /// アプリケーション情報設定の取得クラスを生成する。
    /// </summary>
    /// <param name="appStateVault">アクセスするアプリケーション情報設定を保持しているVault。</param>
    /// <returns>データ取得クラス。</returns>
    public IDataGetter<AppStateElem> CreateAppStateElemGetter(IAppStateVault appStateVault)
    {
        // A new getter is built on every call and nothing is cached, so two calls with the same
        // vault return two separate instances.
        return new AppStateElemGetter(appStateVault);
    }
}
