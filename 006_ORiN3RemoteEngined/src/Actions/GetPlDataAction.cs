/*
 * Returns the license data registered in pl.json, creating the file first when it does not exist
 * and then reading it through the PlDataFileManager.
 */
using ORiN3.RemoteEngined.Actions.Interfaces;
using ORiN3.RemoteEngined.ConfigFiles;
using ORiN3.RemoteEngined.Data;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions
{
    /// <summary>
    /// pl.json にて登録されたライセンスを取得するアクション。
    /// </summary>
    internal class GetPlDataAction : IGetPlDataAction
    {
        private readonly PlDataFileManager plDataFileManager;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="plDataFileManager">pl.json を管理する <see cref="PlDataFileManager"/> のインスタンス。</param>
        public GetPlDataAction(PlDataFileManager plDataFileManager)
        {
            this.plDataFileManager = plDataFileManager;
        }

        /// <summary>
        /// Get license アクション。
        /// </summary>
        public async Task<PlData> ExecuteAsync(CancellationToken token)
        {
            // On a first call without pl.json, the result is the content the manager creates here
            // rather than a read of a missing file.
            await plDataFileManager.CreateIfNotExistsAsync(token).ConfigureAwait(false);
            var plData = await plDataFileManager.ReadAsync(token).ConfigureAwait(false);

            return plData;
        }
    }
}
