/*
 * Fetches system logs from a remote event-log gRPC service and saves them to files. Each instance
 * builds its client once, from a pooled channel for the given endpoint and certificate. Both
 * download methods follow the same steps. They create the target file, convert the time range to
 * UTC, and stream byte chunks from the server straight into the file before flushing it. If
 * anything fails, they delete the partly written file and rethrow. Event log names come back from
 * a single awaited call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Abstractions;
using System.Threading;
using System.Threading.Tasks;
using Galvolix.CommonUtilities.IO.Abstractions;
using Design.ORiN3.Configurator.Model.Logging;
using Design.ORiN3.GrpcChannelUtilities;
using Message.Client.Galvolix.Logging.V1;
using Grpc.Core;

namespace ORiN3.Configurator.Model.Logging
{
    public class SystemLogService : ISystemLogService
    {
        private readonly GalvolixEventLogServiceClient _client;

        public SystemLogService(IGrpcChannelPool grpcChannelPool, Uri uri, System.Security.Cryptography.X509Certificates.X509Certificate2 certificate)
        {
            // The channel is taken from the pool once here, and every later call on this instance
            // reuses it.
            _client = new GalvolixEventLogServiceClient(grpcChannelPool.Get(uri, certificate));
        }

        public async Task DownloadLinuxJournalAsync(IFileInfo file, DateTime startDateTime, DateTime endDateTime, CancellationToken cancellationToken)
        {
            try
            {
                using (var fs = file.SafeCreate())
                {
                    // Both bounds go through ToUniversalTime, so a DateTime of Unspecified kind is
                    // treated as local time and shifted to UTC.
                    await foreach (var bytes in _client.GetLinuxJournal(startDateTime.ToUniversalTime(), endDateTime.ToUniversalTime(), cancellationToken).ConfigureAwait(false))
                    {
                        await fs.WriteAsync(bytes, cancellationToken).ConfigureAwait(false);
                    }

                    await fs.FlushAsync(cancellationToken).ConfigureAwait(false);
                }
            }
            catch
            {
                // This also runs on cancellation, because OperationCanceledException lands here
                // too. It removes the partial or empty file, and the bare throw keeps the original
                // exception and its stack trace.
                if (file.FileSystem.File.Exists(file.FullName))
                {
                    await file.SafeDeleteAsync().ConfigureAwait(false);
                }

                throw;
            }
        }

        public async Task DownloadWindowsEventLogAsync(IFileInfo file, IEnumerable<string> logNames, IEnumerable<string> cultureNames, DateTime startDateTime, DateTime endDateTime, CancellationToken cancellationToken)
        {
            try
            {
                using (var fs = file.SafeCreate())
                {
                    // Same flow as the journal download, except that the log names and culture
                    // names are also passed to the server.
                    await foreach (var bytes in _client.GetWindowsEventLog(logNames, startDateTime.ToUniversalTime(), endDateTime.ToUniversalTime(), cultureNames, cancellationToken).ConfigureAwait(false))
                    {
                        await fs.WriteAsync(bytes, cancellationToken).ConfigureAwait(false);
                    }

                    await fs.FlushAsync(cancellationToken).ConfigureAwait(false);
                }
            }
            catch
            {
                if (file.FileSystem.File.Exists(file.FullName))
                {
                    await file.SafeDeleteAsync().ConfigureAwait(false);
                }

                throw;
            }
        }

        public async Task<string[]> EnumerateWindowsEventLogNamesAsync(CancellationToken cancellationToken)
        {
            return await _client.EnumerateWindowsEventLogNames(cancellationToken).ConfigureAwait(false);
        }
    }
}
