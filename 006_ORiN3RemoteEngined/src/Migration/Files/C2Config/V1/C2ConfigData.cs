/*
 * Holds V1 c2config data: a schema version string and an init-only list of PfxData entries.
 */
using ORiN3.RemoteEngined.Data;
using ORiN3.RemoteEngined.Migration.Files.AyConfig.V1;

namespace ORiN3.RemoteEngined.Migration.Files.C2Config.V1;

internal class C2ConfigData : IConfigData
{
    public string Version { get; set; } = string.Empty;

    public List<PfxData> PfxList { get; init; } = new();
}
