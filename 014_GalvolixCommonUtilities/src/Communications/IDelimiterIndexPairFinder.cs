/*
 * Pairs header indexes with terminator indexes, choosing the nearest pairs, from two index lists.
 */
using System.Collections.Generic;

namespace Galvolix.CommonUtilities.Communications
{
    public interface IDelimiterIndexPairFinder
    {
        IReadOnlyList<DelimiterIndexPair> FindNearestPairs(IReadOnlyList<int> headerIndexes, IReadOnlyList<int> terminatorIndexes);
    }
}
