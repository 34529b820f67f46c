/*
 * Gives each test its own machine and user folders under a new temporary folder, names version
 * folders by major and minor version, and deletes the whole tree on Dispose.
 */
using System;
using System.IO;
using Design.ORiN3.Configurator;

namespace ORiN3.Suite.Tests.ConfiguratorModel
{
    /// <summary>
    /// Machine and user folders under a temp folder (the application takes them from its arguments the same way).
    /// </summary>
    internal sealed class TestRootDirectoryLocationProvider : IRootDirectoryLocationProvider, IDisposable
    {
        private readonly string _root;
        private readonly Version _version;

        public TestRootDirectoryLocationProvider(Version version)
        {
            _version = version;
            // The GUID in N format has no hyphens and gives every instance a folder of its own.
            _root = Path.Combine(Path.GetTempPath(), "orin3cfgmodel-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_root);
            MachineDir = Directory.CreateDirectory(Path.Combine(_root, "machine"));
            UserDir = Directory.CreateDirectory(Path.Combine(_root, "user"));
        }

        public string Root => _root;

        public DirectoryInfo MachineDir { get; }

        public DirectoryInfo UserDir { get; }

        public DirectoryInfo CurrentVersionsUserDir => GetSpecifiedVersionsUserDir(_version);

        /// <summary>
        /// Only Major and Minor form the name, so 1.2 and 1.2.3 both map to user/1.2, and the
        /// folder is not created here.
        /// </summary>
        public DirectoryInfo GetSpecifiedVersionsUserDir(Version version)
            => new DirectoryInfo(Path.Combine(UserDir.FullName, $"{version.Major}.{version.Minor}"));

        public void Dispose()
        {
            // IO and access errors during the delete are swallowed, so cleanup does not fail the
            // test.
            try { Directory.Delete(_root, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }
    }
}
