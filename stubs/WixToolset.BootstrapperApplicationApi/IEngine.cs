// Stand-in for the WiX bootstrapper application API (WixToolset.BootstrapperApplicationApi):
// the engine (a host program, not built here) that the bootstrapper application drives.
using System;

namespace WixToolset.BootstrapperApplicationApi
{
    /// <summary>The engine's side: the calls a bootstrapper application makes to the engine.</summary>
    public interface IEngine
    {
        /// <summary>Starts detection; results come back through the Detect* callbacks.</summary>
        void Detect();

        /// <summary>Plans the given action; the result comes back through PlanComplete.</summary>
        void Plan(LaunchAction action);

        /// <summary>Applies the plan; elevation prompts are parented to the given window.</summary>
        void Apply(IntPtr hwndParent);

        /// <summary>Ends the engine with the given exit code.</summary>
        void Quit(int exitCode);

        /// <summary>Writes a message to the engine's log.</summary>
        void Log(LogLevel level, string message);

        /// <summary>Gets a version variable of the bundle (for example WixBundleVersion) as text.</summary>
        string GetVariableVersion(string name);

        /// <summary>Sets a string variable of the bundle; formatted tells whether the value is expanded when read.</summary>
        void SetVariableString(string name, string value, bool formatted);
    }

    /// <summary>The command line and launch state the engine was started with.</summary>
    public interface IBootstrapperCommand
    {
        LaunchAction Action { get; }

        Display Display { get; }

        string CommandLine { get; }

        RelationType Relation { get; }
    }
}
