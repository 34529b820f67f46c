/*
 * Migration step out of 1.1. It reads the working copy's .reconfig with the V1 file manager, sets
 * Version to "1" and writes the file back in place. Any exception from the read or the write
 * propagates, and MigrationManager turns it into a failed step.
 */
using System.IO.Abstractions;
using System.Threading.Tasks;
using System.Threading;

namespace ORiN3.RemoteEngined.Migration.Ver1_1;

internal class Converter : IDirectoryContentsConverter
{
    public async Task ConvertAsync(IDirectoryInfo workDir, CancellationToken cancellationToken)
    {
        var file = workDir.FileSystem.FileInfo.New(workDir.FileSystem.Path.Combine(workDir.FullName, ".reconfig"));
        var reconfigFileManager = new Files.ReConfig.V1.ReConfigFileManager(file);

        var reConfigData = await reconfigFileManager.ReadAsync(cancellationToken).ConfigureAwait(false);
        reConfigData.Version = "1";
        await reconfigFileManager.WriteAsync(reConfigData, cancellationToken).ConfigureAwait(false);
    }
}
