/*
 * Parses and rewrites the http or https prefix of a string with three case-insensitive regular
 * expressions, each anchored at the start. HttpToEndpoint takes everything between the scheme and
 * the first slash and parses it as an IP endpoint. IsValidHttpFormat only checks the prefix shape.
 * ReplaceLocalAddressToRealAddress swaps the host while keeping any port and the rest of the
 * string.
 */
namespace ORiN3.RemoteEngined;

using System.Net;
using System.Text.RegularExpressions;

/// <summary>
/// HTTPに対応したアドレス解析処理を提供します。
/// </summary>
public static class HttpAddressHelper
{
    // `https?://__________/`の形式にマッチする("http://"又は"https://"で始まり、その後に/でない任意の文字が1つ以上続き、その後に/又は末尾が続く文字列にマッチする)
    private static readonly Regex _httpPattern = new Regex(@"^https?://(?<Address>[^/]+)(/|$)", RegexOptions.IgnoreCase);

    // `https?://__________:数字/`の形式にマッチする("http://"又は"https://"で始まり、その後に/でない任意の文字が1つ以上続き、その後に":1桁以上の数字"と/又は末尾が続く文字列にマッチする)
    private static readonly Regex _httpPatternForRequiredPort = new Regex(@"^https?://(?<Address>[^/]+):[0-9]+(/|$)", RegexOptions.IgnoreCase);

    // `https?://host(:port)?(/|$)` の形式にマッチする("http://"又は"https://"で始まり、":/"でない任意の文字が1つ以上続くホスト部分をAddressとし、その後に任意で":port"が続き、その後に/又は末尾が続く)
    private static readonly Regex _httpPatternForReplace = new Regex(@"^https?://((?<Address>[^:/]+):[0-9]+|(?<Address>[^:/]+))(/|$)", RegexOptions.IgnoreCase);

    /// <summary>
    /// http(s)形式の文字列をIPEndPointに変換する。
    /// </summary>
    /// <param name="http"></param>
    /// <returns></returns>
    public static IPEndPoint HttpToEndpoint(string http)
    {
        return IPEndPoint.Parse(GetEndPointPart(http));
    }


    /// <summary>
    /// 指定したhttp(s)文字列の形式が正しいか判定する。
    /// </summary>
    /// <param name="http"></param>
    /// <param name="isIncludePort">Schemeとホスト名までではなく、ポート番号を含む形式が正しいか判定する場合はtrue. 指定しない場合、<c>false</c>.</param>
    /// <returns></returns>
    public static bool IsValidHttpFormat(string http, bool isIncludePort = false)
    {
        if (isIncludePort)
        {
            return _httpPatternForRequiredPort.IsMatch(http);
        }

        return _httpPattern.IsMatch(http);
    }

    private static string GetEndPointPart(string http)
    {
        Match match = _httpPattern.Match(http);
        if (!match.Success)
        {
            // Callers get the same exception type here as for an address part that
            // IPEndPoint.Parse rejects.
            throw new FormatException("It's bad http(s) address format. (" + http + ")");
        }
        return match.Groups["Address"].Value;
    }

    /// <summary>
    /// 指定された文字列に含まれているhost:port部分を実IPアドレスに変換する。
    /// </summary>
    /// <param name="http">置換対象文字列</param>
    /// <param name="realAddress">実IPアドレス</param>
    /// <returns></returns>
    /// <exception cref="RegexMatchTimeoutException">正規表現処理がタイムアウトした。</exception>
    public static string ReplaceLocalAddressToRealAddress(string http, string realAddress)
    {
        // The ^ anchor allows at most one match, so only the leading host is replaced, and the
        // remainder is copied unchanged.
        string replaced = _httpPatternForReplace.Replace(http, new MatchEvaluator(m =>
        {
            if (m.Success)
            {
                Group addressGroup = m.Groups["Address"];
                return m.Value.Replace(addressGroup.Value, realAddress);
            }
            else
            {
                return http;
            }
        }));
        return replaced;
    }
}
