/*
 * Prints console help for a command: a usage line, the full help text, then two-column tables of
 * sub-commands and of options, each sorted by name. ShowHelp prints a table only when its list has
 * entries, turns each entry into a name/help pair, and passes the pairs to ShowSubHelp.
 * ShowSubHelp sizes the name column from the longest name and uses Chunk to wrap help text to the
 * console width.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galvolix.CommonUtilities.Prompt
{
    public static class HelpMessagePrompt
    {
        public static void ShowHelp(ICommandHelp command)
        {
            Console.WriteLine("Usage: " + command.Usage);
            Console.WriteLine();
            Console.WriteLine(command.HelpText);
            Console.WriteLine();
            // These Any checks are needed because ShowSubHelp calls Max on the names, and Max
            // throws on an empty sequence.
            if (command.SubCommandHelps.Any())
            {
                ShowSubCommandHelp(command.SubCommandHelps);
                Console.WriteLine();
            }
            if (command.OptionHelps.Any())
            {
                ShowOptionHelp(command.OptionHelps);
                Console.WriteLine();
            }
        }

        private static void ShowSubCommandHelp(IEnumerable<ICommandHelp> subCommands)
        {
            Console.WriteLine("Sub commands:");
            // Sorting ignores leading dashes, so "--verbose" sorts as "verbose" and "-a" sorts as
            // "a".
            ShowSubHelp(subCommands.Select(subCommand => new SubHelpViewModel(subCommand.Name, subCommand.ShortHelpText)).OrderBy(x => x.Name.TrimStart('-')).ToList());
        }

        private static void ShowOptionHelp(IEnumerable<IOptionHelp> options)
        {
            Console.WriteLine("Options:");
            // All of an option's names are sorted and joined into one cell, so "--verbose" and
            // "-v" appear together, separated by a comma.
            ShowSubHelp(options.Select(o => new SubHelpViewModel(string.Join(", ", o.OptionNames.OrderBy(x => x)), o.HelpMessage)).OrderBy(x => x.Name.TrimStart('-')).ToList());
        }

        private static void ShowSubHelp(IEnumerable<SubHelpViewModel> subHelpViewModels)
        {
            var maxNameLength = subHelpViewModels.Max(x => x.Name.Length);
            const int leftMargin = 3;
            // Example: with an 80-column window and a longest name of 10 characters,
            // nameColumnWidth is 13, rightMargin is 79 and helpColumnWidth is 79 - 13 - 3 = 63.
            var nameColumnWidth = maxNameLength + 3;
            var rightMargin = Console.WindowWidth - 1;
            var helpColumnWidth = rightMargin - nameColumnWidth - leftMargin;
            foreach (var subHelpViewModel in subHelpViewModels)
            {
                // When the help column would take a third of the line or less (26 columns or fewer
                // in an 80-column window), wrapping is skipped. Each entry is then printed as the
                // padded name followed by its unwrapped help, with no left margin.
                if (helpColumnWidth <= rightMargin / 3)
                {
                    Console.WriteLine(subHelpViewModel.Name.PadRight(nameColumnWidth) + subHelpViewModel.Help);
                }
                else
                {
                    // Help is split on line breaks first, and each piece is cut into slices of
                    // helpColumnWidth characters. Empty pieces, such as the one between "\r" and
                    // "\n", produce no slices and so add no lines.
                    var helpColumnSplits = subHelpViewModel.Help.Split('\r', '\n').SelectMany(x => Chunk(x, helpColumnWidth).Select(e => new string(e))).ToArray();
                    for (var i = 0; i < helpColumnSplits.Length; i++)
                    {
                        var help = helpColumnSplits[i];
                        // Only the first slice carries the name. Later slices are indented by the
                        // margin plus the name column, so they line up under the first.
                        if (i == 0) Console.WriteLine(new string(' ', leftMargin) + subHelpViewModel.Name.PadRight(nameColumnWidth) + help);
                        else Console.WriteLine(new string(' ', leftMargin + nameColumnWidth) + help);
                    }
                }
            }
        }

        /// <summary>
        /// Splits a sequence into arrays of up to size items, allocating a new array after each
        /// full one is yielded. Example: "abcdefg" with size 3 yields "abc", "def", and then "g"
        /// after the final resize. An empty source yields nothing.
        /// </summary>
        private static IEnumerable<TSource[]> Chunk<TSource>(IEnumerable<TSource> source, int size)
        {
            TSource[] array = null;
            int num = 0;
            using (IEnumerator<TSource> enumerator = source.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    (array ??= new TSource[size])[num++] = enumerator.Current;
                    if (num == size)
                    {
                        yield return array;
                        array = null;
                        num = 0;
                    }
                }
            }
            // A null array here means the source was empty or ended exactly on a chunk boundary,
            // so no partial chunk is left.
            if (array == null)
                yield break;
            Array.Resize(ref array, num);
            yield return array;
        }

        private record SubHelpViewModel(string Name, string Help);
    }
}
