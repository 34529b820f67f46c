namespace Design.ORiN3.RemoteEngined
{
    /// <summary>
    /// Codes that the engine daemon adds to an error's details, so a report can be traced to the
    /// place that raised it.
    /// </summary>
    public static class ErrorCodes
    {
        /// <summary>
        /// A streamed request arrived without any message.
        /// </summary>
        public const string E00000020 = "E00000020";
    }
}
