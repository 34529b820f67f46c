/*
 * Declares a boolean System.CommandLine flag, "-y", documented as skipping execution confirmation.
 */
using System.CommandLine;

namespace ORiN3.RemoteEngine.Command.Options;

internal class YOption : Option<bool>
{
    public YOption() : base(new[] { "-y" }, "If this flag is specified, execution confirmation is not performed")
    {
    }
}
