/*
 * Holds one parsed dotnet listing line: its name, version and install location.
 */
namespace ORiN3.RemoteEngined.DotNetInformation;

public record DotNetInformationData(string Name, string Version, string Location);
