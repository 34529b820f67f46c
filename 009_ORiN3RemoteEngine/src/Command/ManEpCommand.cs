/*
 * Builds the "manep" command-line verb, which configures the remote engine manual's endpoint, by
 * attaching the injected list, add and delete subcommand instances beneath it.
 */
using System.CommandLine;

namespace ORiN3.RemoteEngine.Command
{
    internal class ManEpCommand : System.CommandLine.Command
    {
        public ManEpCommand(ManEpLsCommand manEpLsCommand, ManEpAddCommand manEpAddCommand, ManEpDeleteCommand manEpDeleteCommand)
            : base("manep", "Configure the endpoint of remote engine's manual")
        {
            AddCommand(manEpLsCommand);
            AddCommand(manEpAddCommand);
            AddCommand(manEpDeleteCommand);
        }
    }
}
