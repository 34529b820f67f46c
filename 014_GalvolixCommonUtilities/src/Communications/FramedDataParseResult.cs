using System;
using System.Collections.Generic;

namespace Galvolix.CommonUtilities.Communications
{
#pragma warning disable IDE1006 // Inspection rules for naming styles
    /// <summary>
    /// Lowercase member names keep the tuple deconstruction names, and the implicit conversions let
    /// the parser return plain tuples.
    /// </summary>
    public record struct FramedDataParseResult(IReadOnlyList<ReadOnlyMemory<byte>> payloads, IReadOnlyList<ReadOnlyMemory<byte>> unexpectedData, ReadOnlyMemory<byte> pendingData)
    {
        public static implicit operator (IReadOnlyList<ReadOnlyMemory<byte>>, IReadOnlyList<ReadOnlyMemory<byte>>, ReadOnlyMemory<byte>)(FramedDataParseResult value)
        {
            return (value.payloads, value.unexpectedData, value.pendingData);
        }

        public static implicit operator FramedDataParseResult((IReadOnlyList<ReadOnlyMemory<byte>>, IReadOnlyList<ReadOnlyMemory<byte>>, ReadOnlyMemory<byte>) value)
        {
            return new FramedDataParseResult(value.Item1, value.Item2, value.Item3);
        }
    }
#pragma warning restore IDE1006 // Inspection rules for naming styles

}
