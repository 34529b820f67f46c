/*
 * Splits a received buffer into framed payloads, using DelimiterFinder for positions and, when a
 * header is configured, DelimiterIndexPairFinder for pairing. Parse picks a strategy from the
 * header length. Both strategies slice ReadOnlyMemory without copying, so results share memory
 * with receivedData. ArgumentExceptions from FindIndexes for invalid options pass straight
 * through.
 */
using System;
using System.Collections.Generic;

namespace Galvolix.CommonUtilities.Communications
{
    internal class FramedDataParser : IFramedDataParser
    {
        private readonly ReadOnlyMemory<byte> _header;
        private readonly ReadOnlyMemory<byte> _terminator;
        private IDelimiterFinder _delimiterFinder;
        private IDelimiterIndexPairFinder _delimiterIndexPairFinder;

        public FramedDataParser(DelimiterOptions options, IDelimiterFinder delimiterFinder, IDelimiterIndexPairFinder delimiterIndexPairFinder)
        {
            _delimiterFinder = delimiterFinder;
            _delimiterIndexPairFinder = delimiterIndexPairFinder;
            _header = options.Header;
            _terminator = options.Terminator;
        }

        public FramedDataParseResult Parse(ReadOnlyMemory<byte> receivedData)
        {
            if (_header.Length is 0)
            {
                return ParseWithNoHeader(receivedData);
            }
            return ParseWithHeader(receivedData);
        }

        /// <summary>
        /// Terminator-only framing: each terminator ends a payload that starts after the previous
        /// terminator, or at 0. With terminator 0D 0A and data 41 42 0D 0A 43 0D 0A 44, terminators
        /// sit at 2 and 5, giving payloads 41 42 and 43 and pending 44. Unexpected data is always
        /// empty here.
        /// </summary>
        private FramedDataParseResult ParseWithNoHeader(ReadOnlyMemory<byte> receivedData)
        {
            var (_, validTerminatorIndex) = _delimiterFinder.FindIndexes(receivedData);
            // With no terminator the whole buffer, even an empty one, is returned as pending.
            if (validTerminatorIndex.Count is 0)
            {
                // no data delimited
                return (Array.Empty<ReadOnlyMemory<byte>>(), Array.Empty<ReadOnlyMemory<byte>>(), receivedData);
            }

            var payloads = new List<ReadOnlyMemory<byte>>();

            for (var j = 0; j < validTerminatorIndex.Count; j++)
            {
                var payloadStartIndex = j > 0 ? validTerminatorIndex[j - 1] + _terminator.Length : 0;
                var payload = receivedData[payloadStartIndex..validTerminatorIndex[j]];
                payloads.Add(payload);
            }

            var lastEnd = validTerminatorIndex[validTerminatorIndex.Count - 1] + _terminator.Length;
            ReadOnlyMemory<byte> pendingData;
            // A buffer ending exactly on a terminator leaves nothing pending.
            if (lastEnd >= receivedData.Length)
            {
                pendingData = Array.Empty<byte>();
            }
            else
            {
                pendingData = receivedData[lastEnd..];
            }

            return (payloads, Array.Empty<ReadOnlyMemory<byte>>(), pendingData);
        }

        /// <summary>
        /// Header framing: bytes before each pair's header are unexpected, bytes between header end
        /// and terminator form the payload, and bytes after the last pair are pending. With header
        /// 02, terminator 03 and data 58 02 41 03 02 42, the pair (1,3) gives unexpected 58,
        /// payload 41 and pending 02 42.
        /// </summary>
        private FramedDataParseResult ParseWithHeader(ReadOnlyMemory<byte> receivedData)
        {
            var (validHeaderIndexes, validTerminatorIndexes) = _delimiterFinder.FindIndexes(receivedData);
            // Without any complete header the whole buffer is reported as unexpected and nothing
            // is kept pending.
            if (validHeaderIndexes.Count is 0)
            {
                // no complete header
                var unexpectedData = receivedData.Length > 0
                    ? new[] { receivedData }
                    : Array.Empty<ReadOnlyMemory<byte>>();
                return (Array.Empty<ReadOnlyMemory<byte>>(), unexpectedData, Array.Empty<byte>());
            }

            var pairs = _delimiterIndexPairFinder.FindNearestPairs(validHeaderIndexes, validTerminatorIndexes);
            if (pairs.Count > 0)
            {

                // with payload
                var payloads = new List<ReadOnlyMemory<byte>>();
                var unexpectedData = new List<ReadOnlyMemory<byte>>();

                for (var i = 0; i < pairs.Count; i++)
                {
                    // The gap starts after the previous pair's terminator, so unpaired headers or
                    // terminators between frames end up in unexpected data.
                    var unexpectedDataStartIndex = i > 0 ? pairs[i - 1].TerminatorIndex + _terminator.Length : 0;
                    if (unexpectedDataStartIndex < pairs[i].HeaderIndex)
                    {
                        var unexpectedDataContent = receivedData[unexpectedDataStartIndex..pairs[i].HeaderIndex];
                        unexpectedData.Add(unexpectedDataContent);
                    }
                    payloads.Add(receivedData[(pairs[i].HeaderIndex + _header.Length)..pairs[i].TerminatorIndex]);
                }

                var lastEnd = pairs[pairs.Count - 1].TerminatorIndex + _terminator.Length;
                ReadOnlyMemory<byte> pendingData;
                if (lastEnd >= receivedData.Length)
                {
                    pendingData = Array.Empty<byte>();
                }
                else
                {
                    pendingData = receivedData[lastEnd..];
                }

                return (payloads, unexpectedData, pendingData);
            }
            else
            {
                // no payload
                var lastHeader = validHeaderIndexes[validHeaderIndexes.Count - 1];

                // If the data contains bytes preceding the delimited data, return those bytes.
                var unexpectedData = lastHeader > 0
                    ? new[] { receivedData[0..lastHeader] }
                    : Array.Empty<ReadOnlyMemory<byte>>();

                // Headers exist but no terminator follows any of them. Everything from the last
                // header on is pending, and the bytes before it, earlier headers included, are
                // unexpected. Header 02 over 41 02 42 gives unexpected 41 and pending 02 42.
                return (Array.Empty<ReadOnlyMemory<byte>>(), unexpectedData, receivedData[lastHeader..]);
            }
        }
    }
}
