/*
 * Converts between protobuf ByteString and Guid through the 16-byte array form, copying the bytes
 * in both directions.
 */
namespace ORiN3.RemoteEngined;

internal static class GuidEx
{
    [System.Diagnostics.DebuggerStepThrough]
    public static Guid ToGuid(this Google.Protobuf.ByteString target)
    {
        return new Guid(target.ToByteArray());
    }

    [System.Diagnostics.DebuggerStepThrough]
    public static Google.Protobuf.ByteString ToByteString(this Guid target)
    {
        return Google.Protobuf.ByteString.CopyFrom(target.ToByteArray());
    }
}
