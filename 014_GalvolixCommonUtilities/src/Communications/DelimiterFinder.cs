/*
 * Finds every occurrence of the configured header and terminator in a buffer, then drops
 * occurrences that come from one delimiter containing or straddling the other. FindIndexes checks
 * the options on each call and collects raw positions with IndexesOf. It then filters one of the
 * two lists, depending on how the sequences relate. The ascending lists it returns feed
 * DelimiterIndexPairFinder and FramedDataParser, which share the same DelimiterOptions.
 */
using System;
using System.Collections.Generic;

namespace Galvolix.CommonUtilities.Communications
{
    internal class DelimiterFinder : IDelimiterFinder
    {
        private readonly ReadOnlyMemory<byte> _header;
        private readonly ReadOnlyMemory<byte> _terminator;

        public DelimiterFinder(DelimiterOptions options)
        {
            _header = options.Header;
            _terminator = options.Terminator;
        }

        /// <summary>
        /// Options are checked here, not in the constructor. Both sequences empty counts as
        /// identical and gets the first message. An empty header alone is allowed: IndexesOf finds
        /// no headers, and because an empty span is found at 0 in any terminator, the prefix branch
        /// is taken.
        /// </summary>
        public (IReadOnlyList<int> headerIndexes, IReadOnlyList<int> terminatorIndexes) FindIndexes(ReadOnlyMemory<byte> source)
        {
            var headerSpan = _header.Span;
            var terminatorSpan = _terminator.Span;

            if (headerSpan.SequenceEqual(terminatorSpan))
            {
                throw new ArgumentException("Header and Terminator are identical, making it impossible to determine data boundaries. Please specify distinct values.");
            }

            if (terminatorSpan.Length is 0)
            {
                throw new ArgumentException("Terminator must be non-empty.");
            }

            List<int> headerIndexes = IndexesOf(source, _header);
            List<int> terminatorIndexes = IndexesOf(source, _terminator);

            var isPrefix = terminatorSpan.IndexOf(headerSpan) >= 0;
            var isSuffix = headerSpan.IndexOf(terminatorSpan) >= 0;

            // The header lies inside the terminator, so any header match wholly inside a
            // terminator match is dropped. With header 02 and terminator 02 03 over 02 41 02 03,
            // headers are found at 0 and 2 and the terminator covers [2,4), so only header 0
            // remains.
            if (isPrefix == true)
            {
                return (FindValidInnerIndexes(headerIndexes, headerSpan.Length, terminatorIndexes, terminatorSpan.Length), terminatorIndexes);
            }
            else if (isSuffix == true)
            {
                // Mirror case: terminator matches lying inside a header match are dropped.
                var validTerminatorIndexes = FindValidInnerIndexes(terminatorIndexes, terminatorSpan.Length, headerIndexes, headerSpan.Length);
                return (headerIndexes, validTerminatorIndexes);
            }

            // Neither sequence contains the other. A terminator is dropped when a header's start
            // or end falls strictly inside it, that is, when they partly overlap;
            // isValidTerminator being true marks such a dropped terminator.
            var validTerminatorIndexes2 = new List<int>();
            foreach (var terminatorIndex in terminatorIndexes)
            {
                var isValidTerminator = false;
                foreach (var headerIndex in headerIndexes)
                {
                    var headerEndIndex = headerIndex + headerSpan.Length;
                    var terminatorEndIndex = terminatorIndex + terminatorSpan.Length;
                    if ((terminatorIndex < headerIndex && headerIndex < terminatorEndIndex) || (terminatorIndex < headerEndIndex && headerEndIndex < terminatorEndIndex))
                    {
                        // terminator overlaps a header
                        isValidTerminator = true;
                        break;
                    }
                }
                if (isValidTerminator == false)
                {
                    validTerminatorIndexes2.Add(terminatorIndex);
                }
            }

            return (headerIndexes, validTerminatorIndexes2);
        }

        /// <summary>
        /// Tests every start position, so overlapping matches are all reported in ascending order:
        /// pattern 41 41 in 41 41 41 gives 0 and 1. An empty pattern or a too-short source gives an
        /// empty list.
        /// </summary>
        private static List<int> IndexesOf(ReadOnlyMemory<byte> source, ReadOnlyMemory<byte> pattern)
        {
            ReadOnlySpan<byte> sourceSpan = source.Span;
            ReadOnlySpan<byte> patternSpan = pattern.Span;
            var indexes = new List<int>();

            if (patternSpan.IsEmpty || sourceSpan.Length < patternSpan.Length)
            {
                return new List<int>();
            }

            for (var i = 0; i <= sourceSpan.Length - patternSpan.Length; i++)
            {
                if (sourceSpan[i..].StartsWith(patternSpan))
                {
                    indexes.Add(i);
                }
            }

            return indexes;
        }

        /// <summary>
        /// Keeps, in order, each inner index whose range [index, index+innerLength) is not fully
        /// covered by an outer range; partial overlaps are kept.
        /// </summary>
        private static List<int> FindValidInnerIndexes(IReadOnlyList<int> innerIndexes, int innerLength, IReadOnlyList<int> outerIndexes, int outerLength)
        {
            var validInnerIndexes = new List<int>();
            foreach (var index in innerIndexes)
            {
                if (!AnyOuterRangeContainsInnerRange(index, innerLength, outerIndexes, outerLength))
                {
                    validInnerIndexes.Add(index);
                }
            }
            return validInnerIndexes;
        }

        private static bool AnyOuterRangeContainsInnerRange(int innerRangeIndex, int innerRangeLength, IReadOnlyList<int> outerRangeIndexes, int outerRangeLength)
        {
            var innerRangeEndIndex = innerRangeIndex + innerRangeLength;
            foreach (var outerRangeIndex in outerRangeIndexes)
            {
                var outerRangeEndIndex = outerRangeIndex + outerRangeLength;
                // Inclusive at both ends, so a match sharing the outer range's start or end still
                // counts as inside.
                if (outerRangeIndex <= innerRangeIndex && innerRangeEndIndex <= outerRangeEndIndex)
                {
                    // Inner range is included in the outer range
                    return true;
                }
            }

            // Inner range is not included in any outer range
            return false;
        }
    }
}
