/*
 * Starts an external executable with the given arguments and echoes its redirected output lines to
 * the console. Each line is prefixed with the executable's file name in brackets, and error lines
 * are shown in red. Redirection and window options are read from the properties when Start runs,
 * so they must be set before calling it. The started Process is returned for the caller to wait on
 * or dispose.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Galvolix.CommonUtilities.Diagnostics
{
    public class ProcessInvoker
    {
        private readonly FileInfo _target;
        private readonly string _argument;
        public bool RedirectStandardOutput { get; set; } = true;
        public bool RedirectStandardError { get; set; } = true;
        public bool CreateNoWindow { get; set; }
        public bool UseShellExecute { get; set; }
        public bool RedirectStandardInput { get; set; }

        public ProcessInvoker(FileInfo target, string argument)
        {
            _target = target;
            _argument = argument;
        }

        public Process Start()
        {
            var process = new Process
            {
                StartInfo =
                {
                    RedirectStandardOutput = RedirectStandardOutput,
                    CreateNoWindow = CreateNoWindow,
                    UseShellExecute = UseShellExecute,
                }
            };

            // stdout
            process.OutputDataReceived += (sender, e) =>
            {
                // Null or empty lines are skipped, including the null that arrives when the stream
                // closes.
                if (String.IsNullOrEmpty(e.Data)) return;
                Console.WriteLine("[" + _target.Name + "] " + e.Data);
            };

            process.StartInfo.RedirectStandardInput = RedirectStandardInput;

            // The error handler is attached, and BeginErrorReadLine is called after Start when
            // this stream is redirected.
            process.StartInfo.RedirectStandardError = RedirectStandardError;
            // stderr
            process.ErrorDataReceived += (sender, e) =>
            {
                if (String.IsNullOrEmpty(e.Data)) return;
                // The previous console color is saved so it can be restored after each red error
                // line.
                var c = Console.ForegroundColor;
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine("[" + _target.Name + "] " + e.Data);
                Console.ForegroundColor = c;
            };

            process.StartInfo.Arguments = _argument;
            process.StartInfo.FileName = _target.FullName;

            process.Start();
            process.BeginOutputReadLine();
            // Error reading starts only when stderr is redirected, because BeginErrorReadLine
            // requires that redirection.
            if (RedirectStandardError) process.BeginErrorReadLine();

            return process;
        }
    }
}
