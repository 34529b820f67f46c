namespace Design.ORiN3.Configurator.Model.Persistence.V1
{
    /// <summary>
    /// Lowest version DataInformationElem accepts on read.
    /// </summary>
    public static class FileVersion
    {
        /// <summary>
        /// Current file Version
        /// </summary>
        public const byte Current = 1;
    }
}
