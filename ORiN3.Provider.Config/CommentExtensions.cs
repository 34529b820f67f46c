using System.Globalization;

namespace ORiN3.Provider.Config;

/// <summary>
/// Picks the description of the current UI culture out of a config's comments.
/// </summary>
public static class CommentExtensions
{
    public static string GetComment(this ORiN3ProviderConfig config) => Pick(config?.Comment);

    public static string GetComment(this ClassInfo classInfo) => Pick(classInfo?.Comment);

    public static string GetComment(this Option option) => Pick(option?.Comment);

    /// <summary>
    /// The current UI culture's text, else its parent cultures' ("ja-JP", then "ja"), else the "default" one, else empty.
    /// </summary>
    private static string Pick(Dictionary<string, string> comments)
    {
        if (comments is null || comments.Count == 0)
        {
            return string.Empty;
        }

        for (var culture = CultureInfo.CurrentUICulture; !string.IsNullOrEmpty(culture.Name); culture = culture.Parent)
        {
            if (comments.TryGetValue(culture.Name, out var text))
            {
                return text ?? string.Empty;
            }
        }

        return comments.TryGetValue("default", out var defaultText) ? defaultText ?? string.Empty : string.Empty;
    }
}
