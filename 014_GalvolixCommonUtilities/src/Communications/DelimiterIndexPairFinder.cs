/*
 * Pairs headers with terminators for the parser, producing one DelimiterIndexPair per frame in
 * ascending order.
 */
using System;
using System.Collections.Generic;

namespace Galvolix.CommonUtilities.Communications
{
    public struct DelimiterIndexPair
    {
        public int HeaderIndex;
        public int TerminatorIndex;

        public DelimiterIndexPair(int headerIndex, int terminatorIndex)
        {
            HeaderIndex = headerIndex;
            TerminatorIndex = terminatorIndex;
        }
    }

    internal class DelimiterIndexPairFinder : IDelimiterIndexPairFinder
    {
        /// <summary>
        /// Both lists must be ascending, as IndexesOf produces them. The header cursor persists
        /// across terminators, so each header is looked at once and the latest header before a
        /// terminator wins. Headers [0,5,9] with terminators [3,7,12] give (0,3),(5,7),(9,12);
        /// headers [0,2] with [5] give (2,5). A terminator with no new header before it is skipped,
        /// and the loop stops once all headers are consumed.
        /// </summary>
        public IReadOnlyList<DelimiterIndexPair> FindNearestPairs(IReadOnlyList<int> headerIndexes, IReadOnlyList<int> terminatorIndexes)
        {
            if (headerIndexes.Count == 0 || terminatorIndexes.Count == 0)
            {
                return Array.Empty<DelimiterIndexPair>();
            }

            var pairs = new List<DelimiterIndexPair>();
            var headerIndex = 0;
            foreach (var terminatorIndex in terminatorIndexes)
            {
                var hit = -1;
                for (; headerIndex < headerIndexes.Count; headerIndex++)
                {
                    if (terminatorIndex <= headerIndexes[headerIndex])
                        break;
                    hit = headerIndexes[headerIndex];
                    continue;
                }
                if (hit != -1)
                {
                    pairs.Add(new DelimiterIndexPair(hit, terminatorIndex));
                }

                if (headerIndex == headerIndexes.Count)
                {
                    break;
                }
            }
            return pairs;
        }
    }
}
