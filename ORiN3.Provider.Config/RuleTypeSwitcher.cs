namespace ORiN3.Provider.Config;

/// <summary>
/// The branches <see cref="RuleTypeSwitcher"/> takes, one per <see cref="Rule.Type"/>.
/// </summary>
public interface IRuleTypeBranch
{
    void CaseOfBool();

    void CaseOfInteger();

    void CaseOfString();
}

/// <summary>
/// Runs the branch of a <see cref="Rule.Type"/> ("bool", "integer" or "string", in any case).
/// </summary>
public static class RuleTypeSwitcher
{
    /// <exception cref="ArgumentException">The type is none of the known ones.</exception>
    public static void Execute(string type, IRuleTypeBranch branch)
    {
        switch (type?.ToLowerInvariant())
        {
            case "bool":
            case "boolean":
                branch.CaseOfBool();
                break;
            case "integer":
            case "int":
                branch.CaseOfInteger();
                break;
            case "string":
                branch.CaseOfString();
                break;
            default:
                throw new ArgumentException($"Unknown rule type. [Type={type}]", nameof(type));
        }
    }
}
