/*
 * Exposes a settable client IP endpoint, which may be null.
 */
using System.Net;

namespace ORiN3.RemoteEngine.Core.Context;

internal interface IClientAuthenticationContext
{
    IPEndPoint? Endpoint { get; set; }
}
