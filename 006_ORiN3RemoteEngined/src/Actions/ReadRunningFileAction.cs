/*
 * Returns the running data read by the running-file manager, turning a null read into an
 * InvalidOperationException so callers never receive null.
 */
using ORiN3.RemoteEngined.Actions.Interfaces;
using ORiN3.RemoteEngined.ConfigFiles;
using ORiN3.RemoteEngined.Data;
using System;
using System.Threading.Tasks;
using System.Threading;

namespace ORiN3.RemoteEngined.Actions
{
    internal class ReadRunningFileAction : IReadRunningFileAction
    {
        private readonly RunningFileManager runningFileManager;

        public ReadRunningFileAction(RunningFileManager runningFileManager)
        {
            this.runningFileManager = runningFileManager;
        }
        /// <summary>
        /// Cancellation defaults to none, and the exception thrown on a null read carries no
        /// message.
        /// </summary>
        public async Task<RemoteEngineRunningData> ExecuteAsync(CancellationToken cancellationToken = default)
            => (await runningFileManager.ReadAsync(cancellationToken).ConfigureAwait(false)) ?? throw new InvalidOperationException();

    }
}
