/*
 * Holds the V1 ayconfig settings: a version string, a list of authorities, a password and
 * per-provider start counts. CreateDefaultData builds one authority per AuthorityName enum value.
 * Each authority allows anonymous targets, has no expiry, and is limited to callers whose IP
 * address equals the IPv4 loopback address.
 */
using Galvolix.Auth.Data;
using Design.ORiN3.Provider.Core.Auth;
using ORiN3.Provider.Core.Auth;
using ORiN3.RemoteEngined.Data;
using System.Linq;
using System.Net;

namespace ORiN3.RemoteEngined.Migration.Files.AyConfig.V1;

internal class AyConfigData : IConfigData
{
    /// <summary>
    /// The version string is not set here, so the default data keeps an empty Version, as do
    /// Password and ProviderStartCount.
    /// </summary>
    public static AyConfigData CreateDefaultData()
    {
        var authorities = new List<AuthorityFileBodyData>();
        foreach (AuthorityName authName in Enum.GetValues<AuthorityName>())
        {
            // CreatedDatetime is read separately on each pass, so the entries can carry slightly
            // different local timestamps.
            var auth = new AuthorityFileBodyData()
            {
                Name = authName.ToString(),
                AuthorityType = AuthorityType.Original,
                CreatedDatetime = DateTimeOffset.Now,
                Version = authName.GetVersion(),
                ExpirationDatetime = new ExpirationDatetime()
                {
                    Type = ExpirationDatetimeType.None,
                },
                ActionType = ActionType.Allow,
                Conditions = [
                    new AuthCondition()
                    {
                        // The value is the text form of IPAddress.Loopback, so a caller reaching
                        // the host through any other address does not match this condition.
                        Name = AuthConditionName.IpAddressEquals,
                        Type = AuthConditionType.Addr,
                        Value = IPAddress.Loopback.ToString(),
                    },
                ],
                Targets = [
                    new AuthTarget()
                    {
                        Type = AuthTargetType.Anonymous,
                    },
                ],
                Methods = authName.GetMethods(),
            };
            authorities.Add(auth);
        }
        // ToList hands the result a new list rather than the loop's local list.
        return new AyConfigData()
        {
            Authorities = authorities.ToList()
        };
    }

    public string Version { get; set; } = string.Empty;

    public List<AuthorityFileBodyData> Authorities { get; set; } = new();

    public string Password { get; set; } = string.Empty;

    public List<ProviderStartCountInfo> ProviderStartCount { get; set; } = new();
}
