/*
 * Positional record implementing IProviderEndpoint; its value equality compares the Reserved array
 * by reference, not contents.
 */
using Design.ORiN3.RemoteEngine.V1;

namespace Message.Client.ORiN3.RemoteEngine.V1
{
    public record ProviderEndpoint
    (
        int ProtocolType,
        string Host,
        int Port,
        byte[] Reserved
    ) 
        : IProviderEndpoint
    {
    }
}
