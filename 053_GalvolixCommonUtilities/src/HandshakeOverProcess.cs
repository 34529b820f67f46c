using System;
using System.IO;
using System.Threading;

namespace Galvolix.CommonUtilities
{
    /// <summary>
    /// Start-up handshake between a process and a child process it starts, by two named signals:
    /// <list type="number">
    /// <item>the parent calls <see cref="Setup"/> with the "startup finished" name before it starts
    /// the child, and passes both names to the child;</item>
    /// <item>the child, once ready, calls <see cref="Notify"/>: it raises the "startup finished"
    /// signal and waits for the "response" signal;</item>
    /// <item>the parent's <see cref="Wait"/> returns when the child has raised its signal, after
    /// raising the "response" signal for the child.</item>
    /// </list>
    /// A signal is a file named after it in <see cref="SignalFolder"/>, so the handshake works the
    /// same on every OS (named wait handles exist only on Windows). Names should be unique per
    /// launch (for example GUIDs).
    /// </summary>
    public static class HandshakeOverProcess
    {
        private const int PollingIntervalMilliseconds = 10;

        public static string SignalFolder => Path.Combine(Path.GetTempPath(), "galvolix-handshake");

        /// <summary>
        /// The parent's side of one signal, made by <see cref="Setup"/> before the child starts.
        /// </summary>
        public sealed class ReadyEvent
        {
            internal ReadyEvent(string name, string path)
            {
                Name = name;
                Path = path;
            }

            public string Name { get; }

            internal string Path { get; }
        }

        /// <summary>
        /// Prepares the "startup finished" signal: clears a stale one of the same name.
        /// </summary>
        public static ReadyEvent Setup(string startupFinishedEventName)
        {
            var path = GetSignalPath(startupFinishedEventName);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            File.Delete(path);
            return new ReadyEvent(startupFinishedEventName, path);
        }

        /// <summary>
        /// Waits until the child raises readyEvent, then raises the "response" signal. Throws
        /// OperationCanceledException when token is cancelled first (for example when the child
        /// exits).
        /// </summary>
        public static void Wait(string startupFinishedResponseEventName, ReadyEvent readyEvent, CancellationToken token)
        {
            if (readyEvent == null)
            {
                throw new ArgumentNullException(nameof(readyEvent));
            }

            WaitForSignal(readyEvent.Path, token);
            File.Delete(readyEvent.Path);
            Raise(startupFinishedResponseEventName);
        }

        /// <summary>
        /// The child's side: raises the "startup finished" signal, then waits until the parent
        /// answers with the "response" signal. Throws OperationCanceledException when token is
        /// cancelled first.
        /// </summary>
        public static void Notify(string startupFinishedEventName, string startupFinishedResponseEventName, CancellationToken token)
        {
            Raise(startupFinishedEventName);
            var responsePath = GetSignalPath(startupFinishedResponseEventName);
            WaitForSignal(responsePath, token);
            File.Delete(responsePath);
        }

        private static void Raise(string name)
        {
            var path = GetSignalPath(name);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            // Written under another name and moved, so the waiting side never sees a half-made
            // signal.
            var temporaryPath = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
            File.WriteAllText(temporaryPath, Environment.ProcessId.ToString());
            File.Move(temporaryPath, path, true);
        }

        private static void WaitForSignal(string path, CancellationToken token)
        {
            while (!File.Exists(path))
            {
                token.ThrowIfCancellationRequested();
                token.WaitHandle.WaitOne(PollingIntervalMilliseconds);
            }
        }

        private static string GetSignalPath(string name)
        {
            if (string.IsNullOrEmpty(name) || name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
            {
                throw new ArgumentException($"Invalid handshake name. [name={name}]", nameof(name));
            }

            return System.IO.Path.Combine(SignalFolder, name);
        }
    }
}
