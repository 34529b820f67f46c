namespace Design.ORiN3.RemoteEngineEx.V1
{
    /// <summary>
    /// Where an available provider is installed.
    /// </summary>
    public enum ProviderPathType
    {
        /// <summary>
        /// Not reported.
        /// </summary>
        None = 0,

        /// <summary>
        /// Under the engine's default installation folder.
        /// </summary>
        DefaultRoot = 1,

        /// <summary>
        /// Under an attached folder.
        /// </summary>
        AttachedRoot = 2,

        /// <summary>
        /// An attached provider configuration file.
        /// </summary>
        AttachedFile = 3,

        // The name a caller uses for a provider installed by the engine (service) itself.
        Service = DefaultRoot,
    }
}
