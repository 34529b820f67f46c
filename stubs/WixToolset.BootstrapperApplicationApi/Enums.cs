// Stand-in for the WiX bootstrapper application API (WixToolset.BootstrapperApplicationApi):
// the enumerations the engine passes to and takes from the bootstrapper application.
// Only the members the bootstrapper application uses, with the numbers the engine uses.
namespace WixToolset.BootstrapperApplicationApi
{
    /// <summary>Level of a message written to the engine's log.</summary>
    public enum LogLevel
    {
        Standard = 1,
        Debug = 3,
        Error = 4,
    }

    /// <summary>Action the engine is started with or asked to plan.</summary>
    public enum LaunchAction
    {
        Unknown = 0,
        Uninstall = 4,
        Install = 6,
    }

    /// <summary>How much UI the bootstrapper application is asked to show.</summary>
    public enum Display
    {
        Unknown = 0,
        None = 2,
    }

    /// <summary>Relation of this run to the bundle that started it; None for a run started by the user.</summary>
    public enum RelationType
    {
        None = 0,
    }

    /// <summary>Detected state of a package of the bundle's chain.</summary>
    public enum PackageState
    {
        Unknown = 0,
        Absent = 2,
    }
}
