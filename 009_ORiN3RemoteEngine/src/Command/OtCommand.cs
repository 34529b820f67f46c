/*
 * Builds the "ot" command-line verb for OpenTelemetry settings and attaches the injected
 * OtLsCommand, OtAddCommand, OtDeleteCommand and OtSetLogLevelCommand instances, so they are
 * reached only through "ot".
 */
using System.CommandLine;

namespace ORiN3.RemoteEngine.Command
{
    internal class OtCommand : System.CommandLine.Command
    {
        public OtCommand(OtLsCommand otLsCommand, OtAddCommand otAddCommand, OtDeleteCommand otDeleteCommand, OtSetLogLevelCommand otLogLevelCommand)
            : base("ot", "Manage OpenTelemetry settings")
        {
            AddCommand(otLsCommand);
            AddCommand(otAddCommand);
            AddCommand(otDeleteCommand);
            AddCommand(otLogLevelCommand);
        }
    }
}
