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
        /// <summary>Alias of <see cref="RemoteEngine"/>.</summary>
        ORiN3 = RemoteEngine,
        ProviderRoot,
        /// <summary>Alias of <see cref="ProviderRoot"/>.</summary>
        RootObject = ProviderRoot,
        Controller,
        /// <summary>Alias of <see cref="Controller"/>.</summary>
        ORiN3Controller = Controller,
        Module,
        /// <summary>Alias of <see cref="Module"/>.</summary>
        ORiN3Module = Module,
        Variable,
        /// <summary>Alias of <see cref="Variable"/>.</summary>
        ORiN3Variable = Variable,
        Event,
        /// <summary>Alias of <see cref="Event"/>.</summary>
        ORiN3Event = Event,
        File,
        /// <summary>Alias of <see cref="File"/>.</summary>
        ORiN3File = File,
        Job,
        /// <summary>Alias of <see cref="Job"/>.</summary>
        ORiN3Job = Job,
        Stream,
        /// <summary>Alias of <see cref="Stream"/>.</summary>
        ORiN3Stream = Stream,
    }
}
