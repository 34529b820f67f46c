namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    /// <summary>
    /// Values run 0 to 8 in declaration order, so reordering or inserting members shifts any stored
    /// numbers.
    /// </summary>
    public enum ORiN3ObjectType
    {
        /// <summary>
        /// Explicit 0; the rest follow implicitly from this value.
        /// </summary>
        RemoteEngine = 0,
        ProviderRoot,
        Controller,
        Module,
        Variable,
        Event,
        File,
        Job,
        Stream,
    }
}
