/*
 * Formats a jagged array of strings as a fixed-width text table, padding each cell to its column's
 * width and ending each row with a newline.
 */
using System;
using System.Linq;
using System.Text;

namespace Galvolix.CommonUtilities.Prompt
{
    public static class OutputFormatter
    {
        public static string CreateTable(string?[][] rows)
        {
            // All rows must have the same length. An empty rows array also fails here, because it
            // has zero distinct lengths.
            if (rows.Select(it => it.Length).Distinct().Count() != 1)
            {
                throw new ArgumentException("Column count does not match in each row.");
            }
            var charCountOfColumn = Enumerable.Range(0, rows[0].Length)
                                            .Select(i => rows.Select(it => it[i]?.Length ?? 0).ToArray())
                                            .Select(it => Math.Max(16, it.Max() + 1)).ToArray();
            StringBuilder builder = new();
            foreach (var row in rows)
            {
                for (var i = 0; i < row.Length; i++)
                {
                    // A null cell is written and measured as an empty string.
                    builder.Append((row[i] ?? string.Empty).PadRight(charCountOfColumn[i]));
                }
                builder.AppendLine();
            }
            return builder.ToString();
        }
    }
}
