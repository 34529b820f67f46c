/*
 * Sends a command and reads the reply until a one-byte delimiter or a two-byte delimiter pair
 * arrives, using a buffer of maximumResponseSize bytes. Both overloads follow the same path:
 * validate, write, then read into the buffer's unfilled tail, scanning only the newly arrived
 * bytes. The result holds every byte received plus the count of bytes up to and including the
 * first delimiter, so bytes that came after it in the same read are kept. If the stream closes or
 * the buffer fills first, the exception message renders both command and response through
 * BytesToString.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Galvolix.CommonUtilities.IO.StreamHelper;

namespace Galvolix.CommonUtilities.Communication
{
    /// <summary>
    /// Provides the ability to communicate with a delimiter.
    /// </summary>
    public static class CommunicatorWithDelimiter
    {
        /// <summary>
        /// To read until the specified number of characters are found.
        /// </summary>
        /// <param name="stream">The stream to communicate with.</param>
        /// <param name="command">The data to be sent when communicating.</param>
        /// <param name="delimiter">The delimiter when receiving data.</param>
        /// <param name="minimumResponseSize">The minimum size of the reception when receiving data. Should be less than or equal to the size of the specified <paramref name="delimiter"/>.</param>
        /// <param name="maximumResponseSize">The maximum size of the reception when receiving data. Exception is thrown if the value is exceeded without finding the delimiter.</param>
        /// <param name="token">The cancel token.</param>
        public static async Task<CommunicationResult> SendAndReceiveAsync(IStreamWrapper stream, Memory<byte> command, byte delimiter, int minimumResponseSize, int maximumResponseSize, CancellationToken token = default)
        {
            if (stream is null)
                throw new ArgumentNullException(nameof(stream));
            if (command.IsEmpty)
                throw new ArgumentException(nameof(command));
            if (minimumResponseSize < 0)
                throw new ArgumentOutOfRangeException(nameof(minimumResponseSize));
            if (maximumResponseSize < 0)
                throw new ArgumentOutOfRangeException(nameof(maximumResponseSize));
            // A maximum below the minimum is rejected before the write, so nothing is sent when
            // the limits are inconsistent.
            if (maximumResponseSize < minimumResponseSize)
                throw new InvalidOperationException();

            await stream.WriteAsync(command, token).ConfigureAwait(false);
            token.ThrowIfCancellationRequested();

            // maximumResponseSize sets both the buffer size and the ceiling on bytes read. Each
            // ReadAsync gets only the remaining slice, so a reply can never overrun the buffer.
            var receiveByte = new byte[maximumResponseSize];
            var receivedDataLength = 0;
            var lengthToFirstDelimiterSet = 0;
            do
            {
                var length = await stream.ReadAsync(receiveByte.AsMemory(receivedDataLength), token).ConfigureAwait(false);
                token.ThrowIfCancellationRequested();
                var foundDelimiter = false;
                // The scan covers only the bytes this read added, since earlier bytes were already
                // checked. For delimiter 0x0d and a single read of "OK" followed by CR, i reaches
                // 2 and lengthToFirstDelimiterSet becomes 3.
                for (var i = receivedDataLength; i < length + receivedDataLength; i++)
                {
                    if (receiveByte[i] != delimiter)
                        continue;
                    lengthToFirstDelimiterSet = i + 1;
                    foundDelimiter = true;
                    break;
                }

                // The count is updated after the scan because the scan indexes from the old
                // length.
                receivedDataLength += length;
                if (foundDelimiter)
                    break;
                // A read that returns 0 means the stream has closed, so with no delimiter the loop
                // stops and throws.
                if (length != 0 && maximumResponseSize > receivedDataLength)
                    continue;
                // Reached when a read returns zero bytes or the buffer is full without a
                // delimiter. The message includes both the sent command and what arrived, for
                // diagnosis.
                var commandString = BytesToString(command);
                var responseString = BytesToString(receiveByte.AsMemory(0, receivedDataLength));
                throw new InvalidOperationException($"Invalid response. Delimiter not found. [Command={commandString}, Response={responseString}]");
            } while (true);
            // Response spans all received bytes, which can be longer than
            // LengthToFirstDelimiterSet when the device sent more in the same read.
            return new CommunicationResult(lengthToFirstDelimiterSet: lengthToFirstDelimiterSet, response: receiveByte.AsMemory(0, receivedDataLength));
        }

        /// <summary>
        /// Works like the single-delimiter overload, but the reply ends at the first adjacent pair
        /// of firstDelimiter then secondDelimiter. LengthToFirstDelimiterSet counts both bytes of
        /// that pair.
        /// </summary>
        public static async Task<CommunicationResult> SendAndReceiveAsync(IStreamWrapper stream, Memory<byte> command, byte firstDelimiter, byte secondDelimiter, int minimumResponseSize, int maximumResponseSize, CancellationToken token = default)
        {
            if (stream is null)
                throw new ArgumentNullException(nameof(stream));
            if (command.IsEmpty)
                throw new ArgumentException(nameof(command));
            if (minimumResponseSize < 0)
                throw new ArgumentOutOfRangeException(nameof(minimumResponseSize));
            if (maximumResponseSize < 0)
                throw new ArgumentOutOfRangeException(nameof(maximumResponseSize));
            if (maximumResponseSize < minimumResponseSize)
                throw new InvalidOperationException();

            await stream.WriteAsync(command, token).ConfigureAwait(false);
            token.ThrowIfCancellationRequested();

            var receiveByte = new byte[maximumResponseSize];
            var receivedDataLength = 0;
            var lengthToFirstDelimiterSet = 0;
            // firstTime stays true until a non-empty read has happened, so the boundary check
            // below is skipped while there is no previous byte at receivedDataLength - 1.
            var firstTime = true;
            do
            {
                var length = await stream.ReadAsync(receiveByte.AsMemory(receivedDataLength), token).ConfigureAwait(false);
                token.ThrowIfCancellationRequested();
                var foundDelimiter = false;
                if (length != 0)
                {
                    if (!firstTime)
                    {
                        // Catches a pair split across two reads, where the previous read ended
                        // with firstDelimiter and this read starts with secondDelimiter. For CR
                        // then LF, a first read of "OK" plus CR (3 bytes) and a second read of LF
                        // match at indexes 2 and 3, so lengthToFirstDelimiterSet becomes 4. The
                        // length test keeps the index inside the buffer.
                        if (receivedDataLength < receiveByte.Length && receiveByte[receivedDataLength - 1] == firstDelimiter && receiveByte[receivedDataLength] == secondDelimiter)
                        {
                            lengthToFirstDelimiterSet = receivedDataLength + 1;
                            foundDelimiter = true;
                        }
                    }
                    else
                        firstTime = false;
                }
                if (!foundDelimiter)
                {
                    // Looks for a pair lying fully inside the new bytes, stopping one short of the
                    // end because each test also reads i + 1. A pair at i and i + 1 gives a length
                    // of i + 2.
                    for (var i = receivedDataLength; i < length + receivedDataLength - 1; i++)
                    {
                        if (receiveByte[i] != firstDelimiter || receiveByte[i + 1] != secondDelimiter)
                            continue;
                        lengthToFirstDelimiterSet = i + 2;
                        foundDelimiter = true;
                        break;
                    }
                }
                receivedDataLength += length;
                if (foundDelimiter)
                    break;
                // Same ending rule as the single-delimiter overload: keep reading while data still
                // arrives and buffer space remains.
                if (length != 0 && maximumResponseSize > receivedDataLength)
                    continue;
                var commandString = BytesToString(command);
                var responseString = BytesToString(receiveByte.AsMemory(0, receivedDataLength));
                throw new InvalidOperationException($"Invalid response. Delimiter not found. [Command={commandString}, Response={responseString}]");
            } while (true);
            return new CommunicationResult(lengthToFirstDelimiterSet: lengthToFirstDelimiterSet, response: receiveByte.AsMemory(0, receivedDataLength));
        }

        /// <summary>
        /// Builds a readable rendering of bytes for exception messages by joining each byte's
        /// Convert text with no separator. For example, "OK" followed by CR and LF becomes
        /// "OK{CR}{LF}".
        /// </summary>
        private static string BytesToString(Memory<byte> target)
        {
            var stringList = new List<string>(target.Length);
            for (var i = 0; i < target.Length; i++)
                stringList.Add(Convert(in target.ToArray()[i]));
            return string.Join(string.Empty, stringList);
        }

        /// <summary>
        /// Passes space, digits, uppercase letters and the characters + , - . ? through as text. CR
        /// and LF become {CR} and {LF}, and any other byte becomes uppercase hex in braces, such as
        /// {0x07}.
        /// </summary>
        private static string Convert(in byte target)
        {
            switch (target)
            {
                case 0x0a:
                    return "{LF}";
                case 0x0d:
                    return "{CR}";
                case 0x20:
                    return " ";
                case 0x2b:
                    return "+";
                case 0x2c:
                    return ",";
                case 0x2d:
                    return "-";
                case 0x2e:
                    return ".";
                case 0x30:
                    return "0";
                case 0x31:
                    return "1";
                case 0x32:
                    return "2";
                case 0x33:
                    return "3";
                case 0x34:
                    return "4";
                case 0x35:
                    return "5";
                case 0x36:
                    return "6";
                case 0x37:
                    return "7";
                case 0x38:
                    return "8";
                case 0x39:
                    return "9";
                case 0x3f:
                    return "?";
                case 0x41:
                    return "A";
                case 0x42:
                    return "B";
                case 0x43:
                    return "C";
                case 0x44:
                    return "D";
                case 0x45:
                    return "E";
                case 0x46:
                    return "F";
                case 0x47:
                    return "G";
                case 0x48:
                    return "H";
                case 0x49:
                    return "I";
                case 0x4a:
                    return "J";
                case 0x4b:
                    return "K";
                case 0x4c:
                    return "L";
                case 0x4d:
                    return "M";
                case 0x4e:
                    return "N";
                case 0x4f:
                    return "O";
                case 0x50:
                    return "P";
                case 0x51:
                    return "Q";
                case 0x52:
                    return "R";
                case 0x53:
                    return "S";
                case 0x54:
                    return "T";
                case 0x55:
                    return "U";
                case 0x56:
                    return "V";
                case 0x57:
                    return "W";
                case 0x58:
                    return "X";
                case 0x59:
                    return "Y";
                case 0x5a:
                    return "Z";
                default:
                    return $"{{0x{target:X2}}}";
            }
        }

        /// <summary>
        /// Value returned by both overloads. LengthToFirstDelimiterSet is the number of leading
        /// bytes of Response that end with the delimiter or delimiter pair, and Response wraps the
        /// buffer allocated for that call.
        /// </summary>
        public readonly struct CommunicationResult
        {
            public int LengthToFirstDelimiterSet { get; }
            public Memory<byte> Response { get; }

            public CommunicationResult(int lengthToFirstDelimiterSet, Memory<byte> response)
            {
                LengthToFirstDelimiterSet = lengthToFirstDelimiterSet;
                Response = response;
            }
        }
    }
}
