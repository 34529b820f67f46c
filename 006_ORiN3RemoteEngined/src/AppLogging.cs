/*
 * Reads the logging configuration from a JSON file. It holds separate settings for the normal log
 * and the audit log, and writes a default file first if none exists. SafeRead calls
 * CreateIfNotExist, which calls Create, and then deserializes using the shared options; any
 * failure returns an all-default instance. The LoggingSetting properties are nullable because a
 * JSON null overrides the default, so callers use the SafeGet accessors to fall back.
 */
using Galvolix.CommonUtilities.IO;
using System;
using System.IO;
using System.Security.AccessControl;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ORiN3.RemoteEngined
{
    internal class AppLogging
    {
        public LoggingSetting Log { get; set; } = new LoggingSetting();
        public LoggingSetting AuditLog { get; set; } = new LoggingSetting();

        public AppLogging()
        {
        }

        /// <summary>
        /// ファイル存在チェック＋簡易パースをします。
        /// 例外は一切外でません。
        /// ファイルが存在しない場合は作成します（どうでもいい処理ですが）。
        /// それ以外で実施する処理にかかわらず詳細な検出は行いません。
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static AppLogging SafeRead(FileInfo file)
        {
            try
            {
                // This runs first so that a missing file gets defaults written before the read.
                // Its own failures are swallowed, so a file that is still missing makes the read
                // below throw and land in the catch.
                CreateIfNotExist(file);

                var jsonStr = File.ReadAllText(file.FullName);
                // Deserialize returns null for the JSON literal null, which also maps to defaults.
                // Keys absent from the JSON keep their initializer values.
                return JsonSerializer.Deserialize<AppLogging>(jsonStr, _option) ?? new AppLogging();
            }
            catch
            {
                // Any read or parse error, such as malformed JSON or a type mismatch, yields
                // defaults instead of an exception.
                return new AppLogging();
            }
        }

        private static void CreateIfNotExist(FileInfo file)
        {
            try
            {
                if(File.Exists(file.FullName))
                {
                    return;
                }
                Create(file);
            }
            catch
            {
                //例外を投げません
            }
        }

        private static void Create(FileInfo file)
        {
            // Directory is null only for a path with no parent folder. In that case nothing is
            // written.
            if (file.Directory == null)
            { 
                return;
            }
            if(!Directory.Exists(file.Directory.FullName))
            {
                file.Directory.SafeCreate();
            }


            // Serializing a fresh instance writes every key of both settings with its default
            // value.
            var json = JsonSerializer.Serialize(new AppLogging(), _option);
            File.WriteAllText(file.FullName, json);

            //アクセス権限
            if (OperatingSystem.IsWindows())
            {
                var fileAccessRule = new FileSystemAccessRule("everyone", FileSystemRights.Read, AccessControlType.Allow);
                var fileSecurity = file.GetAccessControl();
                fileSecurity.AddAccessRule(fileAccessRule);
                file.SetAccessControl(fileSecurity);
            }
            else if (OperatingSystem.IsLinux())
            {
                // Owner read and write, group and others read only, which is octal 0644. On other
                // platforms the file keeps the mode it was created with.
                var fileUnixFileMode = UnixFileMode.OtherRead
                    | UnixFileMode.GroupRead
                    | UnixFileMode.UserWrite | UnixFileMode.UserRead;
                File.SetUnixFileMode(file.FullName, fileUnixFileMode);
            }
        }

        /// <summary>
        /// Shared by Create and SafeRead: output is indented, and property matching on read ignores
        /// case.
        /// </summary>
        private static readonly JsonSerializerOptions _option = new JsonSerializerOptions
        {
            WriteIndented = true,
            PropertyNameCaseInsensitive = true
        };
    }

    internal class LoggingSetting
    {
        private static readonly bool _defaultEnabled = true;
        private static readonly string _defaultOutputDir = ".";
        private static readonly string _defaultLogLevel = "Trace";
        private static readonly int _defaultLogByteSizePerFile = 100000;
        private static readonly int _defaultLogFileCountLimit = 1000;
        public bool? Enabled { get; set; } = _defaultEnabled;
        public string? OutputDir { get; set; } = _defaultOutputDir;
        public string? LogLevel { get; set; } = _defaultLogLevel;
        public int? LogByteSizePerFile { get; set; } = _defaultLogByteSizePerFile;
        public int? LogFileCountLimit { get; set; } = _defaultLogFileCountLimit;

        public bool IsDefaultOutputDir()
        {
            // Null, empty, whitespace or "." all count as the default, so a blank entry means the
            // current directory.
            return string.IsNullOrWhiteSpace(OutputDir) || OutputDir == _defaultOutputDir;
        }
        public bool SafeGetEnabled()
        {
            return Enabled ?? _defaultEnabled;
        }

        public string SafeGetOutputDir()
        {
            if (this.IsDefaultOutputDir()) return _defaultOutputDir;

            return OutputDir ?? _defaultOutputDir;
        }

        public int SafeGetLogByteSizeFile()
        {
            return LogByteSizePerFile ?? _defaultLogByteSizePerFile;
        }

        public int SafeGetLogFileCountLimit()
        {
            return LogFileCountLimit ?? _defaultLogFileCountLimit;
        }

        public Microsoft.Extensions.Logging.LogLevel SafeGetLogLevel()
        {
            try
            {
                var str = LogLevel ?? _defaultLogLevel;
                // Parsing ignores case, so "debug" gives Debug. Unknown names throw and fall back
                // to Trace.
                return Enum.Parse<Microsoft.Extensions.Logging.LogLevel>(str, true);
            }
            catch
            {
                return Microsoft.Extensions.Logging.LogLevel.Trace;
            }
        }

    }
}
