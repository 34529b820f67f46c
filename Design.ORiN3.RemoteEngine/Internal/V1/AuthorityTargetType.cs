namespace Design.ORiN3.RemoteEngine.Internal.V1
{
    /// <summary>
    /// What an authority applies to: the whole engine (every provider), the provider of a
    /// UniqueId (the target's name) or the providers of a category. It travels as its name, which
    /// the engine parses into its own target type (Galvolix.Auth.Data.AuthTargetType), so this enum
    /// has the same names, and the name of a value (ToString) is always one of the first names
    /// below.
    /// </summary>
    public enum AuthorityTargetType
    {
        All,
        UniqueId,
        Category,

        // The same targets under the other names the engine and the callers use.
        Others = All,
        Anonymous = All,
        Engine = All,
        IeAg = All,
        PROVIDERS_ALL = All,
        Name = UniqueId,
        User = UniqueId,
        Provider = UniqueId,
        PROVIDERS = UniqueId,
    }
}
