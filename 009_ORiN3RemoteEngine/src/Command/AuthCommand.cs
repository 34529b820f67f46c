/*
 * Builds the "auth" parent command, which has no handler of its own and groups the list, add and
 * delete subcommands passed in through the constructor.
 */
using System.CommandLine;
using ORiN3.RemoteEngine.Command.Options;

namespace ORiN3.RemoteEngine.Command
{
    internal class AuthCommand : System.CommandLine.Command
    {
        public AuthCommand(AuthLsCommand authLsCommand, AuthAddCommand authAddCommand, AuthDeleteCommand authDeleteCommand)
            : base("auth", "Configure the remote engine's authority")
        {
            // The three subcommands are registered in this order.
            AddCommand(authLsCommand);
            AddCommand(authAddCommand);
            AddCommand(authDeleteCommand);
        }
    }
}
