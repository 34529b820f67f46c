/*
 * Lazily yields, on enumeration, one key pair per configured PFX entry, looking up its binary and
 * password by Id from the manager and copying them into a new pair.
 */
using ORiN3.RemoteEngined.Data;
using ORiN3.RemoteEngined.Managers;

namespace ORiN3.RemoteEngined.Converters
{
    internal static class PfxDataToBinaryKeyPairConverter
    {
        internal static IEnumerable<PfxBinaryKeyPair> Convert(
            C2ConfigData c2ConfigData,
            IPfxInfoManager pfxInfoManager
            )
        {
            foreach (var pfxData in c2ConfigData.PfxList)
            {
                PfxBinaryKeyPair keyPair = pfxInfoManager.GetBinaryData(pfxData.Id);
                yield return new PfxBinaryKeyPair(keyPair.Id, keyPair.Binary, keyPair.Password);
            }
        }
    }
}
