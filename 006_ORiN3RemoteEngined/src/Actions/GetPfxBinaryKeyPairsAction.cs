/*
 * Gathers provider key data: the c2 configuration file is created if absent and then read, its
 * PfxList is loaded into a PfxInfoManager together with the local file supplier, file system and
 * encryption key manager, and the converter pairs the configuration with that manager to yield
 * PfxBinaryKeyPair items.
 */
using ORiN3.RemoteEngined.Actions.Interfaces;
using ORiN3.RemoteEngined.Converters;
using ORiN3.RemoteEngined.Data;
using ORiN3.RemoteEngined.ConfigFiles;
using ORiN3.RemoteEngined.Managers;
using System.Collections.Generic;
using System.IO.Abstractions;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Actions
{
    /// <summary>
    /// プロバイダ鍵情報の取得を行うアクション
    /// </summary>
    internal class GetPfxBinaryKeyPairsAction : IGetPfxBinaryKeyPairsAction
    {
        private readonly ILocalFileSupplier localFileSupplier;
        private readonly IFileSystem fileSystem;
        private readonly IEncKeyManager encKeyManager;
        private readonly C2ConfigFileManager c2ConfigFileManager;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="localFileSupplier"> <see cref="ILocalFileSupplier"/> のインスタンス。</param>
        /// <param name="fileSystem"></param>
        /// <param name="encKeyManager"></param>
        /// <param name="c2ConfigFileManager"></param>
        public GetPfxBinaryKeyPairsAction(
            ILocalFileSupplier localFileSupplier,
            IFileSystem fileSystem,
            IEncKeyManager encKeyManager,
            C2ConfigFileManager c2ConfigFileManager)
        {
            this.localFileSupplier = localFileSupplier;
            this.fileSystem = fileSystem;
            this.encKeyManager = encKeyManager;
            this.c2ConfigFileManager = c2ConfigFileManager;
        }

        /// <summary>
        /// Pfx情報取得ハンドラ
        /// </summary>
        public async Task<IReadOnlyCollection<PfxBinaryKeyPair>> ExecuteAsync(CancellationToken token)
        {
            // The file is ensured to exist before it is read, so the read that follows is not
            // attempted before the c2 configuration has been created.
            await c2ConfigFileManager.CreateIfNotExistsAsync(token).ConfigureAwait(false);
            var c2Config = await c2ConfigFileManager.ReadAsync(token).ConfigureAwait(false);

            var pfxInfoManager = await PfxInfoManager.CreateAsync(c2Config.PfxList, localFileSupplier, fileSystem, encKeyManager, token).ConfigureAwait(false);

            // ToArray materialises the converter's sequence once, so the caller receives a fixed
            // collection rather than a deferred query over the configuration and the
            // PfxInfoManager.
            return PfxDataToBinaryKeyPairConverter.Convert(c2Config, pfxInfoManager).ToArray();
        }
    }
}
