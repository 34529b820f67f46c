namespace Galvolix.Logging.Loggers
{
    /// <summary>
    /// Turns a rendered log line into the text written to the file (for example, encrypts it).
    /// </summary>
    public delegate string LogMessageDelegate(string logMessage);
}
