/*
 * Asynchronous write and read over bytes; each takes an optional cancellation token, and ReadAsync
 * returns an int.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Galvolix.CommonUtilities.IO.StreamHelper
{
    public interface IStreamWrapper
    {
        ValueTask WriteAsync(ReadOnlyMemory<byte> buffer, CancellationToken token = default);

        ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken token = default);
    }
}
