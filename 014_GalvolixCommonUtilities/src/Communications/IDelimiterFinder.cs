/*
 * Finds header and terminator positions in received bytes, as two index lists.
 */
using System;
using System.Collections.Generic;

namespace Galvolix.CommonUtilities.Communications
{
    public interface IDelimiterFinder
    {
        (IReadOnlyList<int> headerIndexes, IReadOnlyList<int> terminatorIndexes) FindIndexes(ReadOnlyMemory<byte> source);
    }
}
