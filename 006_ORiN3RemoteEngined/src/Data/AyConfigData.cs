/*
 * Holds the authentication settings: versioned authorities, a password and provider start counts.
 * CreateDefaultData builds a starting configuration with one authority for every AuthorityName
 * member.
 */
namespace ORiN3.RemoteEngined.Data;

using System.Collections.Generic;
using System.Linq;
using System;
using System.Text.Json.Serialization;
using Design.ORiN3.Provider.Core.Auth;
using ORiN3.Provider.Core.Auth;

internal class AyConfigData: IConfigData
{
    /// <summary>
    /// Marked JsonIgnore, so it is never written to JSON. It is read once from AuthConfigHelper
    /// when the type is first used.
    /// </summary>
    [JsonIgnore]
    public static string CurrentVersion = AuthConfigHelper.GetAuthConfigVersion();

    /// <summary>
    /// New instances carry the current version. A deserialized file overwrites it with the version
    /// it stored.
    /// </summary>
    public string Version { get; set; } = CurrentVersion;

    public List<AuthorityFileBodyData> Authorities { get; set; } = new();

    public string Password { get; set; } = string.Empty;

    public List<ProviderStartCountInfo> ProviderStartCount { get; set; } = new();

    public static AyConfigData CreateDefaultData()
    {
        var list = new List<AuthorityFileBodyData>();

        // Enum.GetValues yields every declared member, so adding a member to AuthorityName adds
        // another default authority.
        foreach (AuthorityName authorityName in Enum.GetValues(typeof(AuthorityName)))
        {
            // Each default authority is full access, allows the action, and has an
            // indefinite-period expiration type. Its version and methods come from that enum
            // member.
            AuthorityFileBodyData value = new()
            {
                Name = authorityName.ToString(),
                AuthorityType = Galvolix.Auth.Data.AuthorityType.FullAccess,
                CreatedDatetime = DateTimeOffset.Now,
                Version = authorityName.GetVersion(),
                ExpirationDatetime = new()
                {
                    Type =  Galvolix.Auth.Data.ExpirationDatetimeType.IndefinitePeriodLocking
                },
                ActionType = Galvolix.Auth.Data.ActionType.Allow,
                Conditions =
                [
                    new()
                    {
                        Name =  Galvolix.Auth.Data.AuthConditionName.Address,
                        Type =  Galvolix.Auth.Data.AuthConditionType.IpAddressRange,
                        Value = System.Net.IPAddress.Loopback.ToString()
                    }
                ],
                Targets =
                [
                    new()
                    {
                        // A single target of type Others is used rather than a list of specific
                        // targets.
                        Type = Galvolix.Auth.Data.AuthTargetType.Others
                    }
                ],
                Methods = authorityName.GetMethods()
            };

            list.Add(value);
        }

        // Password and ProviderStartCount keep their empty defaults. ToList hands over a copy of
        // the built list.
        return new AyConfigData()
        {
            Authorities = list.ToList()
        };
    }
}
