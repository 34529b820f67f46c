/*
 * Converts Guid to and from a protobuf ByteString through Guid's 16-byte array; other lengths make
 * the Guid constructor throw.
 */
using Google.Protobuf;
using System;

namespace Message.Client.ORiN3.RemoteEngine
{
    public static class GuidEx
    {
        public static Guid ToGuid(this ByteString target) => 
            new Guid(target.ToByteArray());

        public static ByteString ToByteString(this Guid target) =>
            ByteString.CopyFrom(target.ToByteArray());
    }
}
