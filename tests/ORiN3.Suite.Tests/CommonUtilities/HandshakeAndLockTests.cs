/*
 * Tests the cross-process startup handshake and the project lock file on real files. Each test
 * gets its own temp folder, made in the constructor and deleted in Dispose. The handshake tests
 * run both sides in this one process, the notifying side on a pool thread. The lock tests write
 * ".lock" entries by hand to act as another process.
 */
using System;
using System.IO;
using System.IO.Abstractions;
using System.Threading;
using System.Threading.Tasks;
using Galvolix.CommonUtilities;
using Galvolix.CommonUtilities.IO.Abstractions;
using Xunit;

namespace ORiN3.Suite.Tests.CommonUtilities
{
    public class HandshakeAndLockTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per instance keeps each test's lock files apart, since xUnit builds one
        /// instance per test.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "cu-lock-" + Guid.NewGuid().ToString("N"));
        private readonly FileSystem _fileSystem = new();

        public HandshakeAndLockTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            // Recursive, so the project file and any ".lock" left behind go too.
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// The core's side (Setup, Wait) against a provider's side (Notify) as the core's
        /// ProviderWakeupper runs it: fresh names per launch, the child started after Setup.
        /// </summary>
        [Fact]
        public async Task ProviderStartupHandshakeCompletesOnBothSides()
        {
            // Fresh names per run, so signal files from another run can't satisfy this handshake.
            var startupFinished = Guid.NewGuid().ToString();
            var startupFinishedResponse = Guid.NewGuid().ToString();
            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(20));

            // Setup comes before Notify starts, so the ready side exists before the other side can
            // signal it.
            var readyEvent = HandshakeOverProcess.Setup(startupFinished);
            var provider = Task.Run(() => HandshakeOverProcess.Notify(startupFinished, startupFinishedResponse, cts.Token));

            // Blocks until the response arrives; the token turns a stuck handshake into a failure
            // after 20 seconds, not a hang.
            HandshakeOverProcess.Wait(startupFinishedResponse, readyEvent, cts.Token);
            await provider.WaitAsync(TimeSpan.FromSeconds(20));

            // After both sides finish, neither signal file may be left in the shared signal
            // folder.
            Assert.False(File.Exists(Path.Combine(HandshakeOverProcess.SignalFolder, startupFinished)));
            Assert.False(File.Exists(Path.Combine(HandshakeOverProcess.SignalFolder, startupFinishedResponse)));
        }

        [Fact]
        public void HandshakeWaitEndsWhenTheProviderNeverAnswers()
        {
            var readyEvent = HandshakeOverProcess.Setup(Guid.NewGuid().ToString());
            using var cts = new CancellationTokenSource(TimeSpan.FromMilliseconds(200));

            // Nobody notifies this fresh name, so only the 200 ms token ends Wait; ThrowsAny also
            // accepts derived cancellation exceptions.
            Assert.ThrowsAny<OperationCanceledException>(() => HandshakeOverProcess.Wait(Guid.NewGuid().ToString(), readyEvent, cts.Token));
        }

        /// <summary>
        /// The project lock of the Configurator: one ".lock" next to the project file.
        /// </summary>
        [Fact]
        public void ProjectFileLockIsHeldUntilUnlocked()
        {
            var project = _fileSystem.FileInfo.New(Path.Combine(_folder, "sample.orin3proj"));
            File.WriteAllText(project.FullName, "{}");
            var lockFile = _fileSystem.FileInfo.New(Path.Combine(_folder, ".lock"));

            using (var locker = new LockFileUtil(_fileSystem, lockFile))
            {
                Assert.Equal(LockFileResultType.Success, locker.LockFile(project).Result);
            }
            using (var locker = new LockFileUtil(_fileSystem, lockFile))
            {
                // A new instance in the same process finds the entry the first one wrote, so the
                // lock outlived that instance's disposal.
                Assert.Equal(LockFileResultType.LockedByOwnFile, locker.LockFile(project).Result);
            }
            // With DeleteLockFileIfEmpty, removing the last entry removes the file itself.
            using (var locker = new LockFileUtil(_fileSystem, lockFile) { DeleteLockFileIfEmpty = true })
            {
                Assert.Equal(UnlockFileResultType.Success, locker.UnlockFile(project).Result);
            }

            Assert.False(File.Exists(lockFile.FullName));
        }

        [Fact]
        public void LockOfAnotherLiveProcessIsRefusedAndLockOfAnEndedProcessIsTakenOver()
        {
            var project = _fileSystem.FileInfo.New(Path.Combine(_folder, "sample.orin3proj"));
            File.WriteAllText(project.FullName, "{}");
            var lockFile = _fileSystem.FileInfo.New(Path.Combine(_folder, ".lock"));
            using var locker = new LockFileUtil(_fileSystem, lockFile);

            // Process 1 (init / the system's first process) is alive but is not this process.
            using (var init = System.Diagnostics.Process.GetProcessById(1))
            {
                // Entry fields, tab-separated: project path, machine, process id 1 and that
                // process's real start time in UTC ticks, so it reads as a live process other than
                // this one.
                File.WriteAllText(lockFile.FullName, $"{project.FullName}\t{Environment.MachineName}\t1\t{init.StartTime.ToUniversalTime().Ticks}\n");
            }
            Assert.Equal(LockFileResultType.AlreadyLocked, locker.LockFile(project).Result);

            // Same id but start ticks of 1 don't match process 1, so the entry counts as an ended
            // process and is taken over.
            File.WriteAllText(lockFile.FullName, $"{project.FullName}\t{Environment.MachineName}\t1\t1\n");
            Assert.Equal(LockFileResultType.Success, locker.LockFile(project).Result);
        }

        [Fact]
        public void LockingAMissingProjectFileReportsFileNotFound()
        {
            var lockFile = _fileSystem.FileInfo.New(Path.Combine(_folder, ".lock"));
            using var locker = new LockFileUtil(_fileSystem, lockFile);

            Assert.Equal(LockFileResultType.FileNotFound, locker.LockFile(_fileSystem.FileInfo.New(Path.Combine(_folder, "none.orin3proj"))).Result);
        }
    }
}
