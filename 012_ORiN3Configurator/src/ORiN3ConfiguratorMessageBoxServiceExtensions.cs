/*
 * Formats an exception tree into indented multi-line text. AppendException dispatches to one of
 * two AppendExceptionCore overloads. Each overload recurses back through AppendException for inner
 * exceptions, one indent step deeper per level.
 */
using Message.Client.ORiN3.Provider;
using Message.Client.ORiN3.RemoteEngine;
using System.Text;
using System.Linq;
using System.Text.RegularExpressions;

namespace ORiN3.Configurator;

internal static class ORiN3ConfiguratorMessageBoxServiceExtensions
{
    internal static StringBuilder AppendException(this StringBuilder sb, Exception ex, int indent = 0, int index = 0)
    {
        // The indent grows by one per call, so first-level children are indented two spaces and
        // their children four.
        indent++;
        if (ex is AggregateException aex)
        {
            return AppendExceptionCore(sb, aex, indent, index);
        }
        else
        {
            return AppendExceptionCore(sb, ex, indent);
        }
    }

    private static StringBuilder AppendExceptionCore(this StringBuilder sb, Exception ex, int indent)
    {
        sb.Append(GetRemoteEngineResultCode(ex));
        sb.Append(ex.Message);
        if (ex.InnerException != null)
        {
            sb.AppendLine();
            sb.Append(new string(' ', indent * 2));
            sb.Append("#0: ");
            AppendException(sb, ex.InnerException, indent, 0);
        }
        return sb;
    }
    private static StringBuilder AppendExceptionCore(this StringBuilder sb, AggregateException aex, int indent, int index)
    {
        var message = aex.Message;
        // An aggregate's message ends with each inner message in parentheses. Those suffixes are
        // stripped, last first, because the children are listed again below as numbered lines.
        var inner = aex.InnerExceptions.Select(inner => Regex.Escape(inner.Message)).Reverse();
        foreach (var i in inner)
        {
            message = Regex.Replace(message, $"\\s*\\(\\s*{i}\\s*\\)$", string.Empty, RegexOptions.Multiline);
        }
        sb.Append(message);
        foreach (var inner_ in aex.InnerExceptions)
        {
            sb.AppendLine();
            sb.Append(new string(' ', indent * 2));
            sb.Append($"#{index}: ");
            AppendException(sb, inner_, indent, index);
            index++;
        }
        return sb;
    }

    private static string GetRemoteEngineResultCode(Exception ex)
    {
        // Remote engine and provider client exceptions get their result code as a hex prefix; for
        // example, code 255 yields "0xFF: ". Other exceptions get no prefix.
        var codeString =
            ex is RemoteEngineClientException remoteEngine ? $"0x{remoteEngine.ResultCode:X}: " :
            ex is ProviderClientException provider ? $"0x{provider.ResultCode:X}: " :
            string.Empty;
        return codeString;
    }
}
