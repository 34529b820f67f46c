using Grpc.Core;
using System;
using System.Security.Cryptography.X509Certificates;

namespace Design.ORiN3.GrpcChannelUtilities
{
    /// <summary>
    /// Hands out one shared gRPC channel per address (scheme, host and port) and client certificate.
    /// The pool owns the channels: callers must not dispose them.
    /// </summary>
    public interface IGrpcChannelPool
    {
        ChannelBase Get(Uri uri, X509Certificate2? certificate = null);
    }
}
