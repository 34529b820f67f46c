/*
 * Copy helper for the 1.0 layout that copies nothing: every CopyAsync call throws
 * InvalidOperationException.
 */
using System;
using System.IO.Abstractions;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Migration.Ver1_0;

internal class CopyHelper : IDirectoryContentsCopyHelper
{
    public Task CopyAsync(IDirectoryInfo fromDir, IDirectoryInfo toDir, CancellationToken cancellationToken)
    {
        throw new InvalidOperationException();
    }
}
