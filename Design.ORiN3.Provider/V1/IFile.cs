using System;
using System.Threading;
using System.Threading.Tasks;
using Design.ORiN3.Provider.V1.Base;
using Design.ORiN3.Provider.V1.Characteristic;

namespace Design.ORiN3.Provider.V1
{
    /// <summary>
    /// A file: opened and closed, then read, written and positioned like a stream of bytes.
    /// </summary>
    public interface IFile : IChild, IResourceOpener, IExecutable
    {
        Task<bool> CanReadAsync(CancellationToken token = default);

        Task<bool> CanWriteAsync(CancellationToken token = default);

        Task<long> GetLengthAsync(CancellationToken token = default);

        /// <summary>Reads into the buffer and returns the number of bytes read.</summary>
        Task<int> ReadAsync(Memory<byte> buffer, CancellationToken token = default);

        /// <summary>Moves the position and returns the new position.</summary>
        Task<long> SeekAsync(long offset, ORiN3FileSeekOrigin origin, CancellationToken token = default);

        Task SetLengthAsync(long value, CancellationToken token = default);

        Task WriteAsync(ReadOnlyMemory<byte> buffer, CancellationToken token = default);
    }
}
