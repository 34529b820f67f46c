/*
 * Holds the versioned list of PFX entries. The static current version stays out of JSON, and
 * instance versions default to it.
 */
namespace ORiN3.RemoteEngined.Data;

using Galvolix.Auth.Data;
using System.Collections.Generic;
using System.Text.Json.Serialization;

internal class C2ConfigData: IConfigData
{
    [JsonIgnore]
    public static string CurrentVersion = AuthConfigHelper.GetAuthConfigVersion();

    public string Version { get; set; } = CurrentVersion;

    public List<PfxData> PfxList { get; init; } = new List<PfxData>();
}
