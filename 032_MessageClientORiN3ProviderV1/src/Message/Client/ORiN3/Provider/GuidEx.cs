/*
 * Converts Guid values to and from protobuf ByteString using the Guid's own 16-byte array layout,
 * so the two methods round-trip.
 */
using System;
using System.Diagnostics;
using Google.Protobuf;

namespace Message.Client.ORiN3.Provider
{
    internal static class GuidEx
    {
        /// <summary>
        /// A ByteString that is not exactly 16 bytes long makes the Guid constructor throw.
        /// </summary>
        [DebuggerStepThrough]
        public static Guid ToGuid(this ByteString target) => new Guid(target.ToByteArray());

        [DebuggerStepThrough]
        public static ByteString ToByteString(this Guid target) => ByteString.CopyFrom(target.ToByteArray());
    }
}
