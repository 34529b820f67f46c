using System.Collections.Generic;

namespace Galvolix.CommonUtilities.Prompt
{
    /// <summary>
    /// Help of one command, shown by HelpMessagePrompt.
    /// </summary>
    public interface ICommandHelp
    {
        string Name { get; }

        string Usage { get; }

        string HelpText { get; }

        /// <summary>
        /// The one-line text shown in the parent command's list of sub commands.
        /// </summary>
        string ShortHelpText { get; }

        IEnumerable<ICommandHelp> SubCommandHelps { get; }

        IEnumerable<IOptionHelp> OptionHelps { get; }
    }
}
