/*
 * Loads re.json, creating it first when missing, and adds a default endpoint and a default manual
 * endpoint whenever the loaded data has none, so callers receive at least one of each.
 */
using ORiN3.RemoteEngined.Actions.Interfaces;
using ORiN3.RemoteEngined.ConfigFiles;
using ORiN3.RemoteEngined.Data;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions
{
    /// <summary>
    /// re.jsonの取得を行うアクション。
    /// </summary>
    internal class GetReConfigAction : IGetReConfigAction
    {
        private readonly ReConfigFileManager reConfigFileManager;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="reConfigFileManager">re.jsonの設定マネージャ。</param>
        public GetReConfigAction(ReConfigFileManager reConfigFileManager)
        {
            this.reConfigFileManager = reConfigFileManager;
        }

        /// <summary>
        /// re.jsonを取得するアクション。
        /// </summary>
        /// <returns></returns>
        public async Task<RemoteEngineConfigData> ExecuteAsync(CancellationToken token)
        {
            await reConfigFileManager.CreateIfNotExistsAsync(token).ConfigureAwait(false);
            var reConfigData =  await reConfigFileManager.ReadAsync(token).ConfigureAwait(false);

            //テンプレートで生成された配布物であれば入力されているはずなのでエンドポイント情報がない場合は追加を行う
            if (reConfigData.EndPoints.Count == 0)
            {
                reConfigData.EndPoints.Add(RemoteEngineConfigData.GetDefaultEndPointData());
            }

            //テンプレートで生成された配布物であれば入力されているはずなのでManualエンドポイント情報がない場合は追加を行う
            if (reConfigData.ManualEndPoints.Count == 0)
            {
                reConfigData.ManualEndPoints.Add(RemoteEngineConfigData.GetDefaultManualEndPointData());
            }

            return reConfigData;
        }
    }
}
