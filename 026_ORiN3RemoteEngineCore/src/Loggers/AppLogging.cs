/*
 * Reads a JSON logging configuration with two sections, Log and AccessLog, each a LoggingSetting.
 * SafeRead first creates the file with default values if it is missing, then deserializes it. Any
 * failure or a null result yields a fresh default instance instead of an exception. LoggingSetting
 * keeps nullable values and exposes SafeGet methods that substitute built-in defaults for missing
 * entries.
 */
using Galvolix.CommonUtilities.IO;
using Microsoft.Extensions.Logging;
using System.Net.NetworkInformation;
using System.Security.AccessControl;
using System.Text.Json;
using System.Xml.Linq;

namespace ORiN3.RemoteEngine.Core.Loggers
{

    internal class AppLogging
    {
        private static readonly JsonSerializerOptions _option = new JsonSerializerOptions()
        {
            WriteIndented = true,
            PropertyNameCaseInsensitive = true,
        };

        public static AppLogging SafeRead(FileInfo file)
        {
            try
            {
                CreateIfNotExist(file);
                var json = File.ReadAllText(file.FullName);
                var result = JsonSerializer.Deserialize<AppLogging>(json, _option);
                if (result == null)
                {
                    return new AppLogging();
                }
                return result;
            }
            catch
            {
                return new AppLogging();
            }
        }

        /// <summary>
        /// Errors while checking or creating the file are swallowed, so SafeRead still attempts the
        /// read and returns defaults if the file is still absent.
        /// </summary>
        private static void CreateIfNotExist(FileInfo file)
        {
            try
            {
                if (File.Exists(file.FullName))
                {
                    return;
                }

                Create(file);
            }
            catch
            { }

        }

        private static void Create(FileInfo file)
        {
            if (file.Directory == null)
            {
                return;
            }

            if (!Directory.Exists(file.Directory.FullName))
            {
                file.Directory.SafeCreate();
            }

            // A new file holds both sections with Enabled true, OutputDir ".", LogLevel "Trace",
            // 100000 bytes per file and a limit of 1000 files.
            var json = JsonSerializer.Serialize(new AppLogging(), _option);
            File.WriteAllText(file.FullName, json);

            // After writing, read access is widened. On Windows this is an allow rule for the
            // "everyone" account; on Linux it is mode 0644, meaning owner read and write, group
            // and others read. Other systems keep their default permissions.
            if (OperatingSystem.IsWindows())
            {
                var rule = new FileSystemAccessRule(new System.Security.Principal.NTAccount("everyone"), FileSystemRights.Read, AccessControlType.Allow);
                var security = file.GetAccessControl();
                security.AddAccessRule(rule);
                file.SetAccessControl(security);
                return;
            }

            if (OperatingSystem.IsLinux())
            {
                var unixFileMode = UnixFileMode.OtherRead | UnixFileMode.GroupRead
                                 | UnixFileMode.UserWrite | UnixFileMode.UserRead;
                File.SetUnixFileMode(file.FullName, unixFileMode);
                return;
            }
        }

        public LoggingSetting Log { get; set; } = new LoggingSetting();

        public LoggingSetting AccessLog { get; set; } = new LoggingSetting();
    }

    internal class LoggingSetting
    {
        private static readonly bool _defaultEnabled = true;
        private static readonly string _defaultOutputDir = ".";
        private static readonly string _defaultLogLevel = "Trace";
        private static readonly int _defaultLogByteSizePerFile = 100_000;
        private static readonly int _defaultLogFileCountLimit = 1000;

        /// <summary>
        /// Null, empty or whitespace counts the same as ".", so a blank OutputDir makes callers use
        /// their own default directory.
        /// </summary>
        public bool IsDefaultOutputDir()
        {
            return string.IsNullOrWhiteSpace(OutputDir) || OutputDir == _defaultOutputDir;
        }

        public bool SafeGetEnabled()
        {
            return Enabled ?? _defaultEnabled;
        }
        public string SafeGetOutputDir()
        {
            if (IsDefaultOutputDir())
            {
                return _defaultOutputDir;
            }
            return OutputDir;
        }

        public int SafeGetLogByteSizeFile()
        {
            return LogByteSizePerFile ?? _defaultLogByteSizePerFile;
        }
        public int SafeGetLogFileCountLimit()
        {
            return LogFileCountLimit ?? _defaultLogFileCountLimit;
        }

        /// <summary>
        /// Parsing ignores case, so "debug" gives Debug. A null LogLevel uses "Trace", and an
        /// unknown name such as "verbose" falls through the catch to Trace as well.
        /// </summary>
        public Microsoft.Extensions.Logging.LogLevel SafeGetLogLevel()
        {
            try
            {
                return Enum.Parse<Microsoft.Extensions.Logging.LogLevel>(LogLevel ?? _defaultLogLevel, true);
            }
            catch
            { }
            return Microsoft.Extensions.Logging.LogLevel.Trace;
        }

        /// <summary>
        /// Enabled and the two size limits are nullable, so a JSON null is accepted and the SafeGet
        /// methods then supply the defaults.
        /// </summary>
        public bool? Enabled { get; set; } = _defaultEnabled;
        public string OutputDir { get; set; } = _defaultOutputDir;
        public string LogLevel { get; set; } = _defaultLogLevel;
        public int? LogByteSizePerFile { get; set; } = _defaultLogByteSizePerFile;

        public int? LogFileCountLimit { get; set; } = _defaultLogFileCountLimit;
    }


}
