/*
 * Writes NLog events to a rolling file: each event is rendered with the target's layout, passed
 * through an optional processor and appended as encoded bytes to a ".logging" file named from its
 * UTC creation time and the process id. Before each write, a file that has reached
 * ArchiveAboveSize is closed and renamed to ".log" and a new one is started. A BOM and a numbered
 * header are written only into an empty file. Closing the target archives the open file in the
 * same way.
 */
using Galvolix.CommonUtilities.IO.Abstractions;
using NLog;
using NLog.Layouts;
using NLog.Targets;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Abstractions;
using System.Linq;
using System.Text;

namespace Galvolix.Logging.Loggers
{
    [Target("GalvolixFile")]
    internal partial class GalvolixFileTarget : TargetWithLayout
    {
        /// <summary>
        /// A single static file system shared by all instances, and replaceable through
        /// System.IO.Abstractions.
        /// </summary>
        internal static IFileSystem FileSystem { get; set; } = new FileSystem();
        public string OutputDirectory { get; set; } = string.Empty;
        public Encoding Encoding { get; set; } = Encoding.UTF8;
        public bool WriteBom { get; set; }
        public bool WriteHeader { get; set; }
        public int ArchiveAboveSize { get; set; }
        public int MaxArchiveFiles { get; set; }
        public LineEndingMode LineEnding { get; set; } = LineEndingMode.Default;
        public bool AutoFlush { get; set; } = true;
        public LogMessageDelegate? LogMessageProcessor { get; set; }

        private readonly StringBuilder _layoutBuilder = new StringBuilder();
        private IFileInfo? _currentFileInfo;
        private FileSystemStream? _currentFileStream;
        private DateTime _createdFileTimeStamp;
        private int _processId;
        private int _fileIndex;
        /// <summary>
        /// The name is the creation time, a dash, then the process id; the ".logging" or ".log"
        /// extension is added by the callers.
        /// </summary>
        private string FileName => Path.Combine(OutputDirectory, string.Format("{0:yyyyMMddTHHmmss.ffffZ}-{1}", _createdFileTimeStamp, _processId));
        private string NewLineChars => LineEnding.NewLineCharacters;

        protected override void InitializeTarget()
        {
            base.InitializeTarget();
            using var currentProcess = Process.GetCurrentProcess();
            // The process id is read once here and reused in every file name.
            _processId = currentProcess.Id;
        }
        /// <summary>
        /// Archiving on close leaves no ".logging" file behind; errors are swallowed so closing
        /// cannot fail.
        /// </summary>
        protected override void CloseTarget()
        {
            try
            {
                ArchiveFile();
            }
            catch { }
        }

        /// <summary>
        /// Any exception while creating the directory is turned into false, which FileLogger
        /// answers with a discarding logger.
        /// </summary>
        public static bool TryCreateDirectory(string directoryPath)
        {
            try
            {
                FileSystem.DirectoryInfo.New(directoryPath).SafeCreate();

                return true;
            }
            catch
            {
                return false;
            }
        }

        protected override void Write(LogEventInfo logEvent)
        {
            // Opens a new file after a successful archive or when none is open; if archiving fails
            // after the stream was closed, the null check still opens a new one.
            if (TryArchiveFile() || _currentFileStream == null)
                InitializeFile();

            // Only an empty file gets the preamble and header, so they appear once at the top of
            // each file.
            if (_currentFileStream!.Length == 0)
            {
                if (WriteBom)
                {
                    var bom = Encoding.GetPreamble();
                    _currentFileStream.Write(bom, 0, bom.Length);
                }

                if (WriteHeader)
                {
                    // The counter numbers headers 0, 1, 2 across the files this target starts.
                    var rendered = RenderWithNewLine(logEvent, LayoutCreator.CreateHeaderLayout(_fileIndex++));
                    var bytes = Encoding.GetBytes(rendered);

                    _currentFileStream.Write(bytes, 0, bytes.Length);
                }
            }

            var log = Render(logEvent, Layout);
            // The processor sees the rendered text without the line ending, which is appended
            // afterwards.
            if (LogMessageProcessor != null)
                log = LogMessageProcessor.Invoke(log);

            var logged = log + NewLineChars;
            var loggedBytes = Encoding.GetBytes(logged);

            _currentFileStream.Write(loggedBytes, 0, loggedBytes.Length);
            // Flushing after every event, the default, puts each line on disk before Write
            // returns.
            if (AutoFlush)
                _currentFileStream.Flush();
        }
        /// <summary>
        /// Both render helpers share one builder and clear it afterwards, so each render starts
        /// empty.
        /// </summary>
        private string RenderWithNewLine(LogEventInfo logEvent, Layout layout)
        {
            layout.Render(logEvent, _layoutBuilder);
            _layoutBuilder.Append(NewLineChars);

            var message = _layoutBuilder.ToString();
            _layoutBuilder.Clear();

            return message;
        }
        private string Render(LogEventInfo logEvent, Layout layout)
        {
            layout.Render(logEvent, _layoutBuilder);
            var message = _layoutBuilder.ToString();
            _layoutBuilder.Clear();

            return message;
        }

        private void InitializeFile()
        {
            // The UTC time taken here fixes the file name now and, later, the archive name.
            _createdFileTimeStamp = DateTime.UtcNow;

            _currentFileInfo = FileSystem.FileInfo.New(FileName + ".logging");
            // Opened for writing while letting other readers share it.
            _currentFileStream = _currentFileInfo.Open(FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read);
        }
        private bool TryArchiveFile()
        {
            // The size check compares bytes written against ArchiveAboveSize: with 1000, a file at
            // 1000 bytes or more is archived before the next event is written.
            if (_currentFileStream == null || _currentFileStream.Length < ArchiveAboveSize)
                return false;

            try
            {
                ArchiveFile();
                return true;
            }
            catch { return false; }
        }
        private void ArchiveFile()
        {
            // Returns without action when no file is open or the file has already disappeared.
            if (_currentFileInfo == null || _currentFileStream == null || !FileSystem.File.Exists(_currentFileInfo.FullName))
            {
                return;
            }

            CleanupOldArchiveFiles();

            _currentFileStream?.Flush();
            // The stream is closed and cleared before the move, so the file is no longer held open
            // and the next Write starts a new file.
            _currentFileStream?.Dispose();
            _currentFileStream = null;

            var archiveFileName = CreateArchiveFileName();
            FileSystem.File.Move(_currentFileInfo.FullName, archiveFileName);
        }
        private string CreateArchiveFileName()
        {
            // Tries the plain ".log" name first and then adds suffixes starting at _2, giving
            // name.log, name_2.log, name_3.log.
            var ext = ".log";
            var fileName = FileName + ext;

            var sb = new StringBuilder();
            var index = 1;

            while (FileSystem.File.Exists(fileName))
            {
                fileName = sb.Append(FileName).Append(string.Format("_{0}", ++index)).Append(ext).ToString();
                sb.Clear();
            }

            return fileName;
        }
        private IEnumerable<string> EnumerateFiles(string filter)
            => FileSystem.Directory.EnumerateFiles(OutputDirectory, filter);
    }
}
