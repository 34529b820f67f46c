using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Galvolix.Logging;
using Galvolix.Logging.Loggers;
using Microsoft.Extensions.Logging;
using Xunit;

namespace ORiN3.Suite.Tests.Logging
{
    /// <summary>
    /// Galvolix.Logging's file output. Both tests sit in one class because GalvolixLogger is static.
    /// </summary>
    public class FileLoggingTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "galvolix-logging-" + Guid.NewGuid().ToString("N"));

        public FileLoggingTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            try { Directory.Delete(_folder, true); } catch { }
        }

        /// <summary>
        /// The core's Program sets the file logger up from its logging settings (small files, few kept) and logs
        /// through GalvolixLogger: the lines go to "{OutputDir}/logs", full files are rotated to *.log and only
        /// LogFileCountLimit of them are kept, the oldest deleted first.
        /// </summary>
        [Fact]
        public void GalvolixLoggerWritesRotatesAndPrunesLogFiles()
        {
            GalvolixLogger.SetFileLogger(options =>
            {
                options.Enabled = true;
                options.OutputDir = _folder;
                options.LogLevel = LogLevel.Trace;
                options.LogByteSizePerFile = 300;
                options.LogFileCountLimit = 2;
            });
            try
            {
                for (var i = 0; i < 30; i++)
                {
                    GalvolixLogger.LogInformation("Line {0} of the rotation test.", i.ToString("D2"));
                }

                var logsDir = Path.Combine(_folder, "logs");
                var archives = Directory.GetFiles(logsDir, "*.log");
                var active = Directory.GetFiles(logsDir, "*.logging");
                Assert.Equal(2, archives.Length);
                Assert.Single(active);

                var activeText = File.ReadAllText(active[0]);
                Assert.Contains("Line 29 of the rotation test.", activeText);
                Assert.Contains("[INFO ]", activeText);

                var allText = string.Concat(archives.Concat(active).Select(File.ReadAllText));
                Assert.DoesNotContain("Line 00 of the rotation test.", allText);
                Assert.All(archives, archive => Assert.True(new FileInfo(archive).Length >= 300));
            }
            finally
            {
                GalvolixLogger.SetFileLogger(options => options.Enabled = false);
            }
        }

        /// <summary>
        /// A file logger set up the way the access and audit loggers do it, with a level from the settings: entries
        /// below that level are not written, entries at or above it are.
        /// </summary>
        [Fact]
        public void FileLoggerSkipsEntriesBelowTheConfiguredLevel()
        {
            using var fileLogger = new FileLogger();
            fileLogger.Setup(options =>
            {
                options.Enabled = true;
                options.LogLevel = LogLevel.Warning;
                options.OutputDir = _folder;
                options.LogsDirName = "accesslogs";
            });

            fileLogger.LogInformation("Connection opened. [ConnectionId={ConnectionId}]", "info-connection");
            fileLogger.LogWarning("Connection refused. [ConnectionId={ConnectionId}]", "warn-connection");

            var text = string.Concat(Directory.GetFiles(Path.Combine(_folder, "accesslogs")).Select(ReadShared));
            Assert.Contains("Connection refused. [ConnectionId=warn-connection]", text);
            Assert.DoesNotContain("info-connection", text);
        }

        private static string ReadShared(string path)
        {
            using var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            using var reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }

        [Fact]
        public void TheCoresLoggingSettingsFileIsCreatedWritableByItsOwnerOnly()
        {
            Assert.True(OperatingSystem.IsLinux());
            var file = Path.Combine(_folder, "1.2", "remoteengine.core.logging.json");
            var appLogging = typeof(ORiN3.RemoteEngine.Core.Lifetime.DotNetVersionChecker).Assembly
                .GetType("ORiN3.RemoteEngine.Core.Loggers.AppLogging", throwOnError: true)!;

            appLogging.GetMethod("SafeRead", BindingFlags.Public | BindingFlags.Static)!.Invoke(null, [new FileInfo(file)]);

            Assert.True(File.Exists(file));
            Assert.Equal(
                UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.GroupRead | UnixFileMode.OtherRead,
                File.GetUnixFileMode(file));
        }
    }
}
