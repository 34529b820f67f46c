namespace ORiN3.RemoteEngined.Data;

/// <summary>
/// Marks the data classes that a configuration file holds (the schema-0 settings file has no Version, so the marker has no members).
/// </summary>
internal interface IConfigData
{
}
