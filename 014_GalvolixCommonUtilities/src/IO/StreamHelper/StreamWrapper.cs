/*
 * Exposes a Stream's memory-based async read and write through IStreamWrapper, forwarding buffer
 * and token unchanged. The constructor rejects a null stream. DebuggerStepThrough keeps the
 * debugger from stopping inside these one-line forwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Galvolix.CommonUtilities.IO.StreamHelper
{
    public readonly struct StreamWrapper : IStreamWrapper
    {
        private readonly Stream _stream;

        [DebuggerStepThrough]
        public StreamWrapper(Stream stream)
        {
            _stream = stream ?? throw new ArgumentNullException(nameof(stream));
        }

        [DebuggerStepThrough]
        public ValueTask WriteAsync(ReadOnlyMemory<byte> buffer, CancellationToken token = default)
        {
            return _stream.WriteAsync(buffer, token);
        }

        [DebuggerStepThrough]
        public ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken token = default)
        {
            return _stream.ReadAsync(buffer, token);
        }
    }
}
