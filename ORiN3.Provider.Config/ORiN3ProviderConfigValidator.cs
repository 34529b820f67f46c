using System.Globalization;
using System.Text.RegularExpressions;

namespace ORiN3.Provider.Config;

/// <summary>
/// The result of checking an option value against its <see cref="Rule"/>.
/// </summary>
public enum ORiN3ProviderConfigValidationResult
{
    Valid,
    InvalidPattern,
    InvalidType,
    TooSmall,
    TooBig,
}

/// <summary>
/// Checks option values against the rules of a provider config.
/// </summary>
public static class ORiN3ProviderConfigValidator
{
    /// <summary>
    /// Checks, in this order: the value's type (an integer without fraction, "true"/"false" for bool, any text for
    /// string; a rule without type is a string rule), the <see cref="Rule.Pattern"/> (matching the whole text), then
    /// <see cref="Rule.Minimum"/> and <see cref="Rule.Maximum"/> (inclusive, integers only).
    /// </summary>
    /// <param name="value">The option value as text.</param>
    /// <param name="rule">The rule.</param>
    /// <returns>The first check that fails, or <see cref="ORiN3ProviderConfigValidationResult.Valid"/>.</returns>
    public static ORiN3ProviderConfigValidationResult Validate(string value, Rule rule)
    {
        if (rule is null)
        {
            return ORiN3ProviderConfigValidationResult.Valid;
        }

        value ??= string.Empty;

        var branch = new TypeCheckBranch(value);
        try
        {
            RuleTypeSwitcher.Execute(string.IsNullOrEmpty(rule.Type) ? "string" : rule.Type, branch);
        }
        catch (ArgumentException)
        {
            return ORiN3ProviderConfigValidationResult.InvalidType;
        }

        if (!branch.IsValid)
        {
            return ORiN3ProviderConfigValidationResult.InvalidType;
        }

        if (!string.IsNullOrEmpty(rule.Pattern) && !Regex.IsMatch(value, $"^(?:{rule.Pattern})$"))
        {
            return ORiN3ProviderConfigValidationResult.InvalidPattern;
        }

        if (branch.Number is decimal number)
        {
            if (rule.Minimum is decimal minimum && number < minimum)
            {
                return ORiN3ProviderConfigValidationResult.TooSmall;
            }

            if (rule.Maximum is decimal maximum && maximum < number)
            {
                return ORiN3ProviderConfigValidationResult.TooBig;
            }
        }

        return ORiN3ProviderConfigValidationResult.Valid;
    }

    private class TypeCheckBranch(string value) : IRuleTypeBranch
    {
        public bool IsValid { get; private set; }

        public decimal? Number { get; private set; }

        public void CaseOfBool()
        {
            IsValid = bool.TryParse(value, out _);
        }

        public void CaseOfInteger()
        {
            IsValid = decimal.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number);
            Number = IsValid ? number : null;
        }

        public void CaseOfString()
        {
            IsValid = true;
        }
    }
}
