/*
 * In debug builds, hands this process's name and ID to whichever process created a set of named OS
 * objects. Attach returns at once unless a named event already exists. AttachCore then opens a
 * second event, a semaphore and a memory-mapped file, writes the data while holding the semaphore,
 * signals the first event and blocks until the second is set. Any failure inside AttachCore is
 * ignored.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Reflection;
using System.Threading;

namespace Galvolix.CommonUtilities.Diagnostics
{
    /// <summary>
    /// Provides the ability to automatically attach a debugger to the running application.
    /// </summary>
    public static class DebuggerAttacher
    {
        /// <summary>
        /// ConditionalAttribute removes calls to Attach from callers compiled without DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Attach()
        {
            var hasHandleAttached = EventWaitHandle.TryOpenExisting("66106D39C26B497BBA1049BB56CACB3E", out var eventHandle1);
            if (!hasHandleAttached)
                return;
            try
            {
                AttachCore(eventHandle1);
            }
            finally
            {
                eventHandle1.Dispose();
            }
        }

        public static void AttachCore(EventWaitHandle eventHandle1)
        {
            try
            {
                using (var eventHandle2 = EventWaitHandle.OpenExisting("49BB0558904B467CA2458204DE5B84DE"))
                using (var semaphoreHandle = Semaphore.OpenExisting("6F36AE40EEAD4E78BF709C4392F64DCA"))
                using (var mmf = MemoryMappedFile.OpenExisting("5CE71C628FEF489BA9A7C5B884B38917"))
                using (var accessor = mmf.CreateViewAccessor())
                {
                    try
                    {
                        var entryAssembly = Assembly.GetEntryAssembly();
                        if (entryAssembly == null)
                            throw new ArgumentNullException(nameof(entryAssembly));
                        var fileInfo = new FileInfo(entryAssembly.Location);

                        var processName = String.Empty;
                        // When the entry assembly is a .dll, the name reported is the same base
                        // name with .exe, so App.dll becomes App.exe. The extension comparison
                        // ignores case.
                        processName = String.Compare(fileInfo.Extension, ".dll", true) == 0
                            ? Path.GetFileNameWithoutExtension(fileInfo.Name) + ".exe"
                            : fileInfo.Name;

                        semaphoreHandle.WaitOne();
                        // Shared layout: an int character count at offset 0, an int process ID at
                        // offset 4, then the name as UTF-16 chars of two bytes each from offset 8.
                        accessor.Write(0, processName.Length);
                        accessor.Write(4, Process.GetCurrentProcess().Id);
                        accessor.WriteArray(8, processName.ToCharArray(), 0, processName.Length);
                        eventHandle1.Set();
                        // Blocks with no timeout until the other side sets the second event, so
                        // the caller waits here.
                        eventHandle2.WaitOne();
                    }
                    finally
                    {
                        semaphoreHandle.Release();
                    }
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
