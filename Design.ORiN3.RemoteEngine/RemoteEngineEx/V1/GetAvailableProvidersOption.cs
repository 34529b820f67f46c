namespace Design.ORiN3.RemoteEngineEx.V1
{
    /// <summary>
    /// Which installed providers GetAvailableProvidersAsync lists.
    /// </summary>
    public enum GetAvailableProvidersOption
    {
        /// <summary>
        /// Every provider.
        /// </summary>
        All = 0,

        /// <summary>
        /// Only the providers installed under the engine's default folder.
        /// </summary>
        DefaultOnly = 1,

        /// <summary>
        /// Only the attached providers.
        /// </summary>
        AttachedOnly = 2,

        // The name a caller uses when it refreshes its list of every provider.
        Update = All,
    }
}
