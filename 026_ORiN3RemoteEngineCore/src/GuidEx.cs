namespace ORiN3.RemoteEngine.Core;

internal static class GuidEx
{
    /// <summary>
    /// The ByteString must be exactly 16 bytes, or the Guid constructor throws.
    /// </summary>
    public static Guid ToGuid(this Google.Protobuf.ByteString target) => new Guid(target.ToByteArray());

    public static Google.Protobuf.ByteString ToByteString(this Guid target) => Google.Protobuf.ByteString.CopyFrom(target.ToByteArray());
}
