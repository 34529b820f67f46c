using System;
using System.IO;

namespace Design.ORiN3.Configurator
{
    /// <summary>
    /// Where the configurator keeps its files: the machine folder, the user folder and the user folder of a version.
    /// </summary>
    public interface IRootDirectoryLocationProvider
    {
        DirectoryInfo MachineDir { get; }

        DirectoryInfo UserDir { get; }

        DirectoryInfo CurrentVersionsUserDir { get; }

        DirectoryInfo GetSpecifiedVersionsUserDir(Version version);
    }
}
