/*
 * Holds a client endpoint. After the first write, each write waits for a read of the previous
 * value.
 */
namespace ORiN3.RemoteEngine.Core.Context;

internal class ClientAuthenticationContext : IClientAuthenticationContext
{
    public System.Net.IPEndPoint? Endpoint
    {
        get
        {
            _event.Set();

            return _endpoint;
        }

        set
        {
            // Throws TimeoutException if no read has signalled the event within 10000 ms of the
            // last write.
            if (!_event.WaitOne(10000))
            {
                throw new TimeoutException();
            }

            _endpoint = value;
        }
    }

    private readonly AutoResetEvent _event = new(true);

    private System.Net.IPEndPoint? _endpoint;
}
