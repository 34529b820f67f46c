namespace Design.ORiN3.Provider.Core.V1.Telemetry
{
    /// <summary>
    /// Log level handed to a provider at wake-up. The values are those of
    /// Microsoft.Extensions.Logging.LogLevel, so the two convert by a plain cast.
    /// </summary>
    public enum ORiN3LogLevel
    {
        Trace = 0,
        Debug = 1,
        Information = 2,
        Warning = 3,
        Error = 4,
        Critical = 5,
        None = 6,
    }
}
