/*
 * Groups ten provider-management subcommands under a single "prov" verb in a System.CommandLine
 * tree. Each subcommand is passed in already built and is attached to this parent in the
 * constructor.
 */
namespace ORiN3.RemoteEngine.Command
{
    internal class ProvCommand : System.CommandLine.Command
    {
        public ProvCommand(
            ProvLsCommand provLsCommand,
            ProvPsCommand provPsCommand,
            ProvInstallCommand provInstallCommand,
            ProvUninstallCommand provUninstallCommand,
            ProvAttachCommand provAttachCommand,
            ProvDetachCommand provDetachCommand,
            ProvTerminateCommand provTerminateCommand,
            ProvListPfxCommand provListPfxCommand,
            ProvAddPfxCommand provAddPfxCommand,
            ProvDeletePfxCommand provDeletePfxCommand)
            : base("prov", "Manage providers")
        {
            // Adding each child lets the parser route input such as "prov" followed by a
            // subcommand name to that child; these calls set the order of the children.
            AddCommand(provLsCommand);
            AddCommand(provPsCommand);
            AddCommand(provInstallCommand);
            AddCommand(provUninstallCommand);
            AddCommand(provAttachCommand);
            AddCommand(provDetachCommand);
            AddCommand(provTerminateCommand);
            AddCommand(provListPfxCommand);
            AddCommand(provAddPfxCommand);
            AddCommand(provDeletePfxCommand);
        }
    }
}
