/*
 * An immutable record pairing a .NET runtime name with its version string.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using ORiN3.RemoteEngine.Core.Configs;

namespace ORiN3.RemoteEngine.Core.Lifetime;

public record DotNetVersionData(string Name, string Version);
