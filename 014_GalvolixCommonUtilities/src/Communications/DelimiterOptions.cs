/*
 * Immutable header and terminator sequences injected into builder, finder and parser; they are
 * validated by DelimiterFinder.FindIndexes, not here.
 */
using System;

namespace Galvolix.CommonUtilities.Communications
{
    public class DelimiterOptions
    {
        public DelimiterOptions(ReadOnlyMemory<byte> header, ReadOnlyMemory<byte> terminator)
        {
            Header = header;
            Terminator = terminator;
        }

        public ReadOnlyMemory<byte> Header { get; }

        public ReadOnlyMemory<byte> Terminator { get; }
    }
}
