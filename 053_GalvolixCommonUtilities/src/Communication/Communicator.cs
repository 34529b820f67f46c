/*
 * Sends one command over an IStreamWrapper and reads back a reply of exactly the requested size.
 * Partial reads are collected in a loop until the buffer is full. Errors surface as exceptions: a
 * closed stream raises EndOfStreamException, and cancellation is checked after every read. The hex
 * dump helper only formats data for error text.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Galvolix.CommonUtilities.IO.StreamHelper;

namespace Galvolix.CommonUtilities.Communication
{
    public static class Communicator
    {
        public static async Task<Memory<byte>> SendAndReceiveAsync(IStreamWrapper stream, Memory<byte> command, int responseSize, CancellationToken token = default)
        {
            // Argument checks run before anything is written, so an empty command or a negative
            // size never touches the stream.
            if (stream is null)
                throw new ArgumentNullException(nameof(stream));
            if (command.IsEmpty)
                throw new ArgumentException(nameof(command));
            if (responseSize < 0)
                throw new ArgumentOutOfRangeException(nameof(responseSize));

            await stream.WriteAsync(command, token).ConfigureAwait(false);

            // The buffer is exactly responseSize long, and each read targets only its unfilled
            // tail. For example, with responseSize 4, reads of 3 and then 1 bytes take
            // receivedDataLength to 3 and then 4, and the loop breaks.
            var receiveByte = new byte[responseSize];
            var receivedDataLength = 0;
            do
            {
                // A read that returns 0 while bytes are still expected means the stream has
                // closed, so the method stops with an error.
                var length = await stream.ReadAsync(receiveByte.AsMemory(receivedDataLength), token).ConfigureAwait(false);
                token.ThrowIfCancellationRequested();
                if (length == 0 && responseSize > receivedDataLength)
                    throw new EndOfStreamException($"The stream ended before the response was complete. [ResponseSize={responseSize}, Actual={receivedDataLength}]");
                receivedDataLength += length;

                if (responseSize > receivedDataLength)
                    continue;
                if (responseSize < receivedDataLength)
                {
                    var dataString = ConvertDecimalArrayToHexString(receiveByte);
                    throw new ArgumentException($"A size longer than the specified size was returned. [ResponseSize={responseSize}, Actual={receivedDataLength}, ReceivedData={dataString}]", nameof(responseSize));
                }
                break;
            } while (true);
            // The returned memory wraps the array allocated for this call.
            return receiveByte.AsMemory(0, receivedDataLength);
        }

        /// <summary>
        /// Converts the contents of a byte array to a string representing a hexadecimal.
        /// </summary>
        /// <param name="decimalVal">The data.</param>
        private static string ConvertDecimalArrayToHexString(byte[] decimalVal)
        {
            var strArray = new string[decimalVal.Length];
            for (var i = 0; i < decimalVal.Length; i++)
                strArray[i] = $"0x{decimalVal[i]:x2}";
            // Produces text like "{ 0x0a, 0xff }", with two lowercase hex digits per byte.
            return "{ " + string.Join(", ", strArray) + " }";
        }
    }
}
