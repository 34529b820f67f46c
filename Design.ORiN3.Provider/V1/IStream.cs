using System;
using System.Collections.Generic;
using System.Threading;
using Design.ORiN3.Provider.V1.Base;
using Design.ORiN3.Provider.V1.Characteristic;

namespace Design.ORiN3.Provider.V1
{
    /// <summary>
    /// A stream: once opened, its data is read chunk by chunk.
    /// </summary>
    public interface IStream : IChild, IResourceOpener
    {
        IAsyncEnumerable<ReadOnlyMemory<byte>> ReadAsync(CancellationToken token = default);
    }
}
