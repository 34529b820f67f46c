using System.Net;

namespace Galvolix.CommonUtilities.Net.Sockets {
    /// <summary>
    /// Makes the response bytes for one request received from remoteEndPoint; an empty array
    /// sends nothing.
    /// </summary>
    public interface ICommandAnalyzer {
        byte[] MakeResponses(EndPoint remoteEndPoint, byte[] request);
    }
}
