/*
 * A record pairing a provider's name with its file; equality compares both values.
 */
namespace GalsaDex.RemoteEngine.Bootstrapper
{
    record ProviderInfo(string Name, string File);
}
