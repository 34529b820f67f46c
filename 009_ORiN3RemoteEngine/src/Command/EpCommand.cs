/*
 * Gathers the endpoint list, add and delete subcommands under one "ep" verb, so each one runs as a
 * subcommand of "ep".
 */
using System.CommandLine;
#pragma warning disable CS1591

namespace ORiN3.RemoteEngine.Command
{
    internal class EpCommand : System.CommandLine.Command
    {
        public EpCommand(EpLsCommand epLsCommand, EpAddCommand epAddCommand, EpDeleteCommand epDeleteCommand) : base("ep", "Configure the remote engine's endpoint")
        {
            this.AddCommand(epLsCommand);
            this.AddCommand(epAddCommand);
            this.AddCommand(epDeleteCommand);
        }
    }
}
