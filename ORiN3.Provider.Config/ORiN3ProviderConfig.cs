using System.Text.Json;
using Galvolix.CommonUtilities.Crypto;

namespace ORiN3.Provider.Config;

/// <summary>
/// The contents of a provider package's <c>.orin3providerconfig</c> file (JSON, camelCase names).
/// Relative paths (<see cref="ProviderPath"/>, <see cref="OutputLogDir"/>, the values of
/// <see cref="Manual"/> and <see cref="License"/>) are relative to the folder holding the file.
/// </summary>
public class ORiN3ProviderConfig
{
    /// <summary>
    /// The provider's unique ID (a GUID string). With <see cref="Version"/> it names one installed provider.
    /// </summary>
    public string UniqueId { get; set; }

    /// <summary>
    /// The provider's version (a semantic version).
    /// </summary>
    public string Version { get; set; }

    /// <summary>
    /// Tells apart builds that share <see cref="UniqueId"/> and <see cref="Version"/>.
    /// </summary>
    public string UniqueVersion { get; set; }

    /// <summary>
    /// The provider's dll, relative to the folder holding the config file (started as <c>dotnet &lt;ProviderPath&gt;</c>).
    /// </summary>
    public string ProviderPath { get; set; }

    /// <summary>
    /// The provider's name as shown to users.
    /// </summary>
    public string ActualProviderName { get; set; }

    /// <summary>
    /// The provider's author.
    /// </summary>
    public string Author { get; set; }

    /// <summary>
    /// The provider's description, by culture name ("default" for any culture).
    /// </summary>
    public Dictionary<string, string> Comment { get; set; }

    /// <summary>
    /// The comma separated categories of the provider, encrypted with the <see cref="UniqueId"/> as pass phrase.
    /// </summary>
    public string Category { get; set; }

    /// <summary>
    /// The pass phrase secret option values are encrypted with (the <see cref="UniqueId"/> when not given).
    /// </summary>
    public string Secret { get; set; }

    /// <summary>
    /// The provider's type.
    /// </summary>
    public string ProviderType { get; set; }

    /// <summary>
    /// The provider's role.
    /// </summary>
    public string Role { get; set; }

    /// <summary>
    /// The folder the provider writes its "logs" folder in, relative to the provider's folder (the provider's folder when not given).
    /// </summary>
    public string OutputLogDir { get; set; }

    /// <summary>
    /// The manual's start page by culture name ("default" for any culture), relative to the config file's folder.
    /// </summary>
    public Dictionary<string, string> Manual { get; set; }

    /// <summary>
    /// The licence files' folder by culture name ("default" for any culture), relative to the config file's folder.
    /// </summary>
    public Dictionary<string, string> License { get; set; }

    /// <summary>
    /// The classes the provider offers, with their options.
    /// </summary>
    public ClassInfo[] ClassInfos { get; set; }

    /// <summary>
    /// The commands run after the package is installed, in their order.
    /// </summary>
    public Script[] Scripts { get; set; }

    /// <summary>
    /// Builds the option JSON of the given option schemas from their default values: every option that has
    /// a default or is required, a required one without default getting the empty value of its type.
    /// Secret string values are encrypted with <see cref="Secret"/> (or <see cref="UniqueId"/>).
    /// </summary>
    /// <param name="options">The option schemas.</param>
    /// <returns>The option JSON object.</returns>
    public string GetDefaultOptions(Option[] options)
    {
        var values = new Dictionary<string, object>();
        foreach (var option in options ?? [])
        {
            if (option is null || string.IsNullOrEmpty(option.Name) || values.ContainsKey(option.Name))
            {
                continue;
            }

            object value = option.Default;
            if (value is null)
            {
                if (option.Optional)
                {
                    continue;
                }

                value = EmptyValueOf(option.Rule);
            }

            if (option.Rule?.Secret == true && TryGetString(value, out var text))
            {
                value = new DataCrypter(Secret ?? UniqueId, 1000).EncryptString(text);
            }

            values.Add(option.Name, value);
        }

        return JsonSerializer.Serialize(values);
    }

    private static object EmptyValueOf(Rule rule)
    {
        if (rule is null)
        {
            return string.Empty;
        }

        var branch = new EmptyValueBranch();
        RuleTypeSwitcher.Execute(rule.Type, branch);
        return branch.Result;
    }

    private static bool TryGetString(object value, out string text)
    {
        switch (value)
        {
            case string s:
                text = s;
                return true;
            case JsonElement { ValueKind: JsonValueKind.String } element:
                text = element.GetString();
                return true;
            default:
                text = null;
                return false;
        }
    }

    private class EmptyValueBranch : IRuleTypeBranch
    {
        public object Result { get; private set; }

        public void CaseOfBool() => Result = false;

        public void CaseOfInteger() => Result = 0;

        public void CaseOfString() => Result = string.Empty;
    }
}

/// <summary>
/// A class a provider offers.
/// </summary>
public class ClassInfo
{
    /// <summary>
    /// The class's ID.
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// The class's unique ID, which <see cref="Parents"/> of child classes name.
    /// </summary>
    public string UniqueId { get; set; }

    /// <summary>
    /// The class's type name.
    /// </summary>
    public string TypeName { get; set; }

    /// <summary>
    /// The ORiN3 class type of the class, one of <see cref="ClassType"/>.
    /// </summary>
    public string Orin3ObjectType { get; set; }

    /// <summary>
    /// The default name of an object of the class.
    /// </summary>
    public string ActualDisplayName { get; set; }

    /// <summary>
    /// The <see cref="UniqueId"/>s of the classes an object of this class can be created under ("Root" for the root object).
    /// </summary>
    public string[] Parents { get; set; }

    /// <summary>
    /// The class's description, by culture name ("default" for any culture).
    /// </summary>
    public Dictionary<string, string> Comment { get; set; }

    /// <summary>
    /// The schemas of the options an object of the class is created with.
    /// </summary>
    public Option[] Options { get; set; }
}

/// <summary>
/// The schema of one option (one property of the option JSON object).
/// </summary>
/// <param name="Name">The option's name.</param>
/// <param name="Rule">The rule the option's value follows (a string without rule when not given).</param>
/// <param name="Default">The default value (a JSON value).</param>
public record Option(string Name, Rule Rule, object Default)
{
    /// <summary>
    /// Whether the option may be left out.
    /// </summary>
    public bool Optional { get; init; }

    /// <summary>
    /// The option's description, by culture name ("default" for any culture).
    /// </summary>
    public Dictionary<string, string> Comment { get; init; }
}

/// <summary>
/// The rule an option's value follows.
/// </summary>
/// <param name="Type">"string", "integer" or "bool".</param>
public record Rule(string Type)
{
    /// <summary>
    /// A regular expression the whole value text must match.
    /// </summary>
    public string Pattern { get; init; }

    /// <summary>
    /// The smallest value allowed (integers).
    /// </summary>
    public decimal? Minimum { get; init; }

    /// <summary>
    /// The largest value allowed (integers).
    /// </summary>
    public decimal? Maximum { get; init; }

    /// <summary>
    /// Whether the value is stored encrypted.
    /// </summary>
    public bool Secret { get; init; }
}

/// <summary>
/// A command run after the package is installed.
/// </summary>
public class Script
{
    /// <summary>
    /// The OS the command runs on ("Windows", "Linux", "OSX"); any OS when empty.
    /// </summary>
    public string OS { get; set; }

    /// <summary>
    /// The command line, run in the folder holding the config file.
    /// </summary>
    public string Command { get; set; }
}
