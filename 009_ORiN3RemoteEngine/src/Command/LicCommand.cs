/*
 * Gathers the license list, activate, deactivate and delete subcommands under one "lic" verb, so
 * each one runs as a subcommand of "lic".
 */
using System.CommandLine;
#pragma warning disable CS1591

namespace ORiN3.RemoteEngine.Command
{
    internal class LicCommand : System.CommandLine.Command
    {
        /// <summary>
        /// All four subcommands are constructor arguments, so this group can only be built once
        /// each of them exists.
        /// </summary>
        public LicCommand(LicLsCommand licLsCommand, LicActivateCommand licActivateCommand, LicDeactivateCommand licDeactivateCommand, LicDeleteCommand licDeleteCommand) : base("lic", "Configure the lincenses")
        {
            this.AddCommand(licLsCommand);
            this.AddCommand(licActivateCommand);
            this.AddCommand(licDeactivateCommand);
            this.AddCommand(licDeleteCommand);
        }
    }
}
