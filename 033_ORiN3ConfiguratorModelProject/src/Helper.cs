/*
 * Awaits several result-producing tasks and merges their results into one. Also turns an exception
 * and its inner exceptions into indented bullet lines, optionally headed by a bracketed file name.
 */
using System.Text;

namespace ORiN3.Configurator.Model.Project;

public static class Helper
{
    internal static async Task<T> MergeResultsAsync<T>(IEnumerable<Task<T>> tasks) where T : class, IMergeableResult<T>, new()
    {
        // Task.WhenAll rethrows if any task faulted or was canceled, so the merge below is reached
        // only when every task finished successfully.
        await Task.WhenAll(tasks).ConfigureAwait(false);
        return new T().Merge(tasks.Select(GetResult));

        static T GetResult(Task<T> task) => task.IsCompleted ? task.Result : new T();
    }

    internal static string BuildExceptionMessage(string filePath, Exception ex)
    {
        var sb = new StringBuilder();
        sb.AppendLine($"[{Path.GetFileName(filePath)}]");
        sb.AppendExceptions(ex, 0);
        return sb.ToString().TrimEnd();
    }

    public static string BuildExceptionMessage(Exception ex)
    {
        var sb = new StringBuilder();
        sb.AppendExceptions(ex, 0);
        return sb.ToString().TrimEnd();
    }

    /// <summary>
    /// An AggregateException adds no line of its own: its inner exceptions are listed at the same
    /// indent, while each InnerException goes two spaces deeper. For example, an aggregate of A
    /// (inner B) and C gives "- A", "  - B", "- C", and TrimEnd then drops the final line break.
    /// </summary>
    private static void AppendExceptions(this StringBuilder sb, Exception ex, int indent)
    {
        if (ex is AggregateException aex)
            sb.AppendException(aex, indent);
        else
            sb.AppendException(ex, indent);
    }

    private static void AppendException(this StringBuilder sb, Exception ex, int indent)
    {
        sb.Append(new string(' ', indent * 2));
        sb.Append("- ");
        sb.AppendLine(ex.Message);

        if (ex.InnerException != null)
            AppendExceptions(sb, ex.InnerException, indent + 1);
    }

    private static void AppendException(this StringBuilder sb, AggregateException aex, int indent)
    {
        foreach (var innerException in aex.InnerExceptions)
        {
            sb.AppendExceptions(innerException, indent);
        }
    }
}
