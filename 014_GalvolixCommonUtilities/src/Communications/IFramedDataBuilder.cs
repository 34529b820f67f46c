/*
 * Builds framed bytes from the given source bytes.
 */
using System;

namespace Galvolix.CommonUtilities.Communications
{
    public interface IFramedDataBuilder
    {
        ReadOnlyMemory<byte> Build(ReadOnlyMemory<byte> source);
    }
}
