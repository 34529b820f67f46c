/*
 * Builds and runs the command-line tool. The endpoint comes from app settings and is passed to a
 * single ConnectionProvider. Every service and command is registered as a singleton in one
 * container, the top-level commands are added to a root command, and the parser is configured with
 * help, directives, typo suggestions and an exception handler that maps failures to messages and
 * exit codes. The process exit code is the command's result, which is collapsed to 0 or 1 outside
 * Windows.
 */
using Microsoft.Extensions.DependencyInjection;
using ORiN3.RemoteEngine.Command;
using ORiN3.RemoteEngine.Exceptions;
using System;
using System.CommandLine;
using System.CommandLine.Builder;
using System.CommandLine.Invocation;
using System.CommandLine.Parsing;
using System.Configuration;
using System.IO.Abstractions;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ORiN3.RemoteEngine;

namespace ORiN3.RemoteEngine
{
    internal class Program
    {
        private static async Task<int> Main(string[] args)
        {
            // The "remoteengine" app setting wins; the local address on port 17103 is used only
            // when that key is missing.
            var endpoint = ConfigurationManager.AppSettings["remoteengine"]
                ?? "http://127.0.0.1:17103";

            // Each type has one shared instance per run. Only the top-level commands are attached
            // to the root below; the other registrations stay in the container for resolution when
            // other services are built.
            var serviceProvider = new ServiceCollection()
                .AddSingleton<IConnectionProvider>(new ConnectionProvider(endpoint))
                .AddSingleton<IPasswordChecker, PasswordChecker>()
                .AddSingleton<IInputHelper, InputHelper>()
                .AddSingleton<IFileSystem, FileSystem>()
                .AddSingleton<StartCommand>()
                .AddSingleton<StopCommand>()
                .AddSingleton<StatusCommand>()
                .AddSingleton<OtCommand>()
                .AddSingleton<OtLsCommand>()
                .AddSingleton<OtAddCommand>()
                .AddSingleton<OtDeleteCommand>()
                .AddSingleton<OtSetLogLevelCommand>()
                .AddSingleton<EpCommand>()
                .AddSingleton<EpLsCommand>()
                .AddSingleton<EpAddCommand>()
                .AddSingleton<EpDeleteCommand>()
                .AddSingleton<ManEpCommand>()
                .AddSingleton<ManEpLsCommand>()
                .AddSingleton<ManEpAddCommand>()
                .AddSingleton<ManEpDeleteCommand>()
                .AddSingleton<ProvCommand>()
                .AddSingleton<ProvLsCommand>()
                .AddSingleton<ProvInstallCommand>()
                .AddSingleton<ProvUninstallCommand>()
                .AddSingleton<ProvAttachCommand>()
                .AddSingleton<ProvDetachCommand>()
                .AddSingleton<ProvTerminateCommand>()
                .AddSingleton<ProvPsCommand>()
                .AddSingleton<ProvListPfxCommand>()
                .AddSingleton<ProvAddPfxCommand>()
                .AddSingleton<ProvDeletePfxCommand>()
                .AddSingleton<AuthCommand>()
                .AddSingleton<AuthLsCommand>()
                .AddSingleton<AuthAddCommand>()
                .AddSingleton<AuthDeleteCommand>()
                .AddSingleton<GetIdCommand>()
                .AddSingleton<LicCommand>()
                .AddSingleton<LicLsCommand>()
                .AddSingleton<LicActivateCommand>()
                .AddSingleton<LicDeactivateCommand>()
                .AddSingleton<LicDeleteCommand>()
                .AddSingleton<ChangePasswordCommand>()
                .AddSingleton<VersionCommand>()
                .AddSingleton<ResetCommand>()
                .BuildServiceProvider();

            var root = new RootCommand("ORiN3 RemoteEngine Command Line Interface")
            {
                serviceProvider.GetRequiredService<StartCommand>(),
                serviceProvider.GetRequiredService<StopCommand>(),
                serviceProvider.GetRequiredService<StatusCommand>(),
                serviceProvider.GetRequiredService<OtCommand>(),
                serviceProvider.GetRequiredService<EpCommand>(),
                serviceProvider.GetRequiredService<ManEpCommand>(),
                serviceProvider.GetRequiredService<ProvCommand>(),
                serviceProvider.GetRequiredService<AuthCommand>(),
                serviceProvider.GetRequiredService<GetIdCommand>(),
                serviceProvider.GetRequiredService<LicCommand>(),
                serviceProvider.GetRequiredService<VersionCommand>(),
                serviceProvider.GetRequiredService<ChangePasswordCommand>(),
                serviceProvider.GetRequiredService<ResetCommand>(),
            };

            // Adds the standard help, directive, completion, error-reporting and termination
            // behaviours to the root command tree.
            var builder = new CommandLineBuilder(root);
            builder.UseHelp();
            builder.UseEnvironmentVariableDirective();
            builder.UseParseDirective();
            builder.UseSuggestDirective();
            builder.RegisterWithDotnetSuggest();
            // Suggests a known command when the typed token is within an edit distance of 3.
            builder.UseTypoCorrections(3);
            builder.UseParseErrorReporting();
            builder.CancelOnProcessTermination();
            // Turns exceptions from any command into console output and an exit code instead of a
            // crash.
            builder.UseExceptionHandler((exception, context) =>
            {
                var c = context.Console;
                // A gRPC failure means the engine could not be reached or failed the call, so the
                // endpoint is printed with the message.
                if (exception is Grpc.Core.RpcException)
                {
                    c.WriteLine($"Failed to complete the orin3.remoteengine command. [EndPoint={endpoint}]");
                    c.WriteLine($"{exception.Message}");
                    context.ExitCode = 1;
                }
                else if (exception is RemoteEngineException rex)
                {
                    // The engine's result code becomes the exit code, after the formatted message
                    // is printed.
                    c.WriteLine(ResponseFormatter.Format(rex.ResultCode, rex.Message));
                    context.ExitCode = (int)rex.ResultCode;
                }
                else if (exception is ErrorHandledException ehex)
                {
                    // Sets only the exit code; no message is written here for this exception type.
                    context.ExitCode = ehex.ResultCode;
                }
                else
                {
                    c.WriteLine($"{exception.Message}");
                    context.ExitCode = 1;
                }
            });

            var parser = builder.Build();
            var result = await parser.InvokeAsync(args).ConfigureAwait(false);

            // On Windows the full result code, including values from RemoteEngineException, is
            // returned unchanged.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return result;
            }

            // Elsewhere every non-zero code, such as 5 or a negative value, becomes 1.
            return (result == 0) ? 0 : 1;
        }
    }
}
