/*
 * Reads the startup settings from the JSON file named by the single command-line argument. It
 * deserializes them into a record holding the engine key, the engine config and the PFX config,
 * and Value exposes that record.
 */
using ORiN3.RemoteEngine.Core.Configs;
using System.IO.Abstractions;
using System.Text.Json;

namespace ORiN3.RemoteEngine.Core.Arguments;

internal class Argument
{
    private readonly RemoteEngineCoreStartupArgument _arg;

    public Argument(IFileSystem fileSystem)
    {
        var args = Environment.GetCommandLineArgs();
        // GetCommandLineArgs puts the executable at index 0, so exactly two entries means exactly
        // one file path was passed.
        if (args.Length != 2)
        {
            throw new ArgumentException("Startup argument is invalid.");
        }

        var json = fileSystem.File.ReadAllText(args[1]);
        _arg = JsonSerializer.Deserialize<RemoteEngineCoreStartupArgument>(json) ?? throw new ArgumentException("Startup argument is invalid.");
    }

    public RemoteEngineCoreStartupArgument Value => _arg;
}

/// <summary>
/// Represents an argument for RemoteEngine startup.
/// </summary>
/// <param name="RemoteEnginedKey"></param>
/// <param name="RemoteEngineConfig"></param>
/// <param name="PfxConfig"></param>
[Serializable]
public record RemoteEngineCoreStartupArgument(RemoteEnginedKey RemoteEnginedKey, RemoteEngineConfig RemoteEngineConfig, PfxConfig PfxConfig);
