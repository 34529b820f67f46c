namespace Design.ORiN3.RemoteEngine.Internal.V1
{
    /// <summary>
    /// The effect of an authority. It travels as its name, which the engine parses into its own
    /// action type (Galvolix.Auth.Data.ActionType), so the names are the same.
    /// </summary>
    public enum ActionType
    {
        ImplicitDeny,
        Allow,
        Deny,
    }
}
