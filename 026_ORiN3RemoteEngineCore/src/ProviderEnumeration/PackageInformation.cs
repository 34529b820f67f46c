/*
 * Carries one package's descriptive metadata as a positional record of strings, compared by value.
 */
namespace ORiN3.RemoteEngine.Core.ProviderEnumeration;

internal record PackageInformation(string Id, string Version, string Description, string Authors,
    string Title, string ProjectUrl, string License, string Icon, string ReleaseNotes, string Copyright, string Tags);
