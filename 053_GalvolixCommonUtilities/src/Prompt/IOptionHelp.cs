using System.Collections.Generic;

namespace Galvolix.CommonUtilities.Prompt
{
    /// <summary>
    /// Help of one option: its names (such as "-f" and "--file") and its text.
    /// </summary>
    public interface IOptionHelp
    {
        IEnumerable<string> OptionNames { get; }

        string HelpMessage { get; }
    }
}
