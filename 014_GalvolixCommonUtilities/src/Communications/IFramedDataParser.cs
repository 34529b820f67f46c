/*
 * Parses received bytes into a FramedDataParseResult.
 */
using System;

namespace Galvolix.CommonUtilities.Communications
{
    public interface IFramedDataParser
    {
        FramedDataParseResult Parse(ReadOnlyMemory<byte> receivedData);
    }
}
