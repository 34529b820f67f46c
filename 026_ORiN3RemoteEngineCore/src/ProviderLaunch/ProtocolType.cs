/*
 * Transports for a launched provider: plain or secure HTTP/2, HTTP/3, named pipe, Unix domain
 * socket.
 */
namespace ORiN3.RemoteEngine.Core.ProviderLaunch;

internal enum ProtocolType
{
    NonSecureHttp2 = 0,
    SecureHttp2 = 1,
    Http3 = 2,
    NamedPipe = 3,
    UnixDomainSocket = 4,
}
