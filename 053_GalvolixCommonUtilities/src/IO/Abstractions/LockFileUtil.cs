/*
 * Keeps a shared record of which files are locked by which process, as lines in one lock file.
 * Each call reads and rewrites that file while holding it open with FileShare.None. LockFile and
 * UnlockFile open it through OpenLockFile, parse it with Read, and use IsOwn and IsAlive to judge
 * whether an existing entry still counts. They then save the list with Write. A process is
 * identified by machine, id and UTC start ticks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Abstractions;
using System.Linq;
using System.Text;
using System.Threading;

namespace Galvolix.CommonUtilities.IO.Abstractions
{
    /// <summary>
    /// Records locks on files in one lock file, one line per locked file:
    /// "&lt;full path&gt;\t&lt;machine&gt;\t&lt;process id&gt;\t&lt;process start time (UTC ticks)&gt;".
    /// A lock held by a process of this machine that no longer runs counts as released. The lock
    /// file is opened exclusively for each call, so two processes never change it at once.
    /// </summary>
    public sealed class LockFileUtil : IDisposable
    {
        private const int OpenRetryCount = 10;
        private const int OpenRetryIntervalMilliseconds = 50;

        private readonly IFileSystem _fileSystem;
        private readonly IFileInfo _lockFile;

        private sealed record LockFileResult(LockFileResultType Result, Exception Exception) : ILockFileResult;

        private sealed record UnlockFileResult(UnlockFileResultType Result, Exception Exception) : IUnlockFileResult;

        /// <summary>
        /// ToString gives the tab-separated line that Read parses back; for example, /tmp/a.txt,
        /// HOST, 42 and 100 are joined by tabs.
        /// </summary>
        private sealed record Entry(string Path, string Machine, int ProcessId, long StartTicks)
        {
            public override string ToString() => $"{Path}\t{Machine}\t{ProcessId}\t{StartTicks}";
        }

        public LockFileUtil(IFileSystem fileSystem, IFileInfo lockFile)
        {
            _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
            _lockFile = lockFile ?? throw new ArgumentNullException(nameof(lockFile));
        }

        /// <summary>
        /// When true, UnlockFile deletes the lock file once it holds no lock.
        /// </summary>
        public bool DeleteLockFileIfEmpty { get; set; }

        public ILockFileResult LockFile(IFileInfo target)
        {
            // Only LockFile requires the target to exist; UnlockFile looks the entry up by path
            // alone.
            if (!_fileSystem.File.Exists(target.FullName))
            {
                return new LockFileResult(LockFileResultType.FileNotFound, null);
            }

            try
            {
                using var stream = OpenLockFile();
                var entries = Read(stream);
                var current = entries.FirstOrDefault(it => IsSamePath(it.Path, target.FullName));
                // A live entry of this process is its own earlier lock, reported as
                // LockedByOwnFile without rewriting the file; a dead entry falls through and is
                // replaced.
                if (current != null && IsAlive(current))
                {
                    return new LockFileResult(IsOwn(current) ? LockFileResultType.LockedByOwnFile : LockFileResultType.AlreadyLocked, null);
                }

                // When no entry existed, current is null and Remove finds nothing, so the list is
                // unchanged before the new entry is added.
                entries.Remove(current);
                entries.Add(CreateOwnEntry(target.FullName));
                Write(stream, entries);
                return new LockFileResult(LockFileResultType.Success, null);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return new LockFileResult(LockFileResultType.IOError, e);
            }
        }

        public IUnlockFileResult UnlockFile(IFileInfo target)
        {
            try
            {
                if (!_fileSystem.File.Exists(_lockFile.FullName))
                {
                    return new UnlockFileResult(UnlockFileResultType.NotLocked, null);
                }

                UnlockFileResultType result;
                bool isEmpty;
                using (var stream = OpenLockFile())
                {
                    var entries = Read(stream);
                    var current = entries.FirstOrDefault(it => IsSamePath(it.Path, target.FullName));
                    // A dead entry of another process is dropped while NotLocked is reported, so
                    // stale locks are cleared on unlock too.
                    if (current == null || (!IsOwn(current) && !IsAlive(current)))
                    {
                        result = UnlockFileResultType.NotLocked;
                        entries.Remove(current);
                    }
                    else if (!IsOwn(current))
                    {
                        result = UnlockFileResultType.LockedByOther;
                    }
                    else
                    {
                        result = UnlockFileResultType.Success;
                        entries.Remove(current);
                    }

                    Write(stream, entries);
                    isEmpty = entries.Count == 0;
                }

                // The lock file is deleted only after the using block has closed the stream, and
                // only when no entry is left.
                if (isEmpty && DeleteLockFileIfEmpty)
                {
                    _fileSystem.File.Delete(_lockFile.FullName);
                }

                return new UnlockFileResult(result, null);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return new UnlockFileResult(UnlockFileResultType.IOError, e);
            }
        }

        public void Dispose()
        {
        }

        private Stream OpenLockFile()
        {
            // Allows up to ten attempts, sleeping 50 ms after each of the first nine IOExceptions;
            // the tenth failure, about 450 ms in, reaches the caller as IOError, and a missing
            // folder fails at once.
            for (var i = 0; ; i++)
            {
                try
                {
                    return _fileSystem.File.Open(_lockFile.FullName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                }
                catch (IOException) when (i < OpenRetryCount - 1 && _fileSystem.Directory.Exists(_lockFile.DirectoryName))
                {
                    // Another process has the lock file open; it keeps it only for one call.
                    Thread.Sleep(OpenRetryIntervalMilliseconds);
                }
            }
        }

        private static List<Entry> Read(Stream stream)
        {
            // Rewinds because the same stream is read and then rewritten within one call;
            // leaveOpen keeps it usable for Write.
            stream.Position = 0;
            using var reader = new StreamReader(stream, Encoding.UTF8, false, 1024, leaveOpen: true);
            var entries = new List<Entry>();
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                var items = line.Split('\t');
                // Lines without exactly four fields, or with a non-numeric id or ticks, are
                // skipped, so they vanish at the next Write.
                if (items.Length == 4 && int.TryParse(items[2], out var processId) && long.TryParse(items[3], out var startTicks))
                {
                    entries.Add(new Entry(items[0], items[1], processId, startTicks));
                }
            }
            return entries;
        }

        private static void Write(Stream stream, List<Entry> entries)
        {
            stream.Position = 0;
            // Truncating first stops a shorter list from leaving old bytes at the end; entries are
            // joined as UTF-8 without BOM, each ended by a newline.
            stream.SetLength(0);
            var bytes = new UTF8Encoding(false).GetBytes(string.Concat(entries.Select(it => it + "\n")));
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }

        private static Entry CreateOwnEntry(string path)
        {
            // The start time in UTC ticks, together with the id, tells this process apart from a
            // later one that gets the same id.
            using var process = Process.GetCurrentProcess();
            return new Entry(path, Environment.MachineName, process.Id, process.StartTime.ToUniversalTime().Ticks);
        }

        private static bool IsOwn(Entry entry)
        {
            var own = CreateOwnEntry(entry.Path);
            // The path is not compared, so any entry made by this process instance counts as its
            // own.
            return entry.Machine == own.Machine && entry.ProcessId == own.ProcessId && entry.StartTicks == own.StartTicks;
        }

        /// <summary>
        /// A lock of another machine is taken as alive, since its process cannot be seen from here.
        /// </summary>
        private static bool IsAlive(Entry entry)
        {
            // The entry is judged alive whenever its machine name differs from this one, so an
            // entry from another machine is never cleared as dead here.
            if (entry.Machine != Environment.MachineName)
            {
                return true;
            }

            try
            {
                using var process = Process.GetProcessById(entry.ProcessId);
                // An exited process, or one with the same id but a different start time, means the
                // lock's owner is gone.
                return !process.HasExited && process.StartTime.ToUniversalTime().Ticks == entry.StartTicks;
            }
            catch (ArgumentException)
            {
                // No process has this id any more.
                return false;
            }
            catch (InvalidOperationException)
            {
                // Thrown when the process details cannot be read, for example when it exits during
                // the query; this is treated as not alive.
                return false;
            }
        }

        private static bool IsSamePath(string path1, string path2)
        {
            return PathUtil.Equals(path1, path2);
        }
    }
}
