namespace Design.ORiN3.Configurator
{
    /// <summary>
    /// How the application writes date and time for the user (UTC or local time comes from the app option's CurrentDateTimeKind).
    /// </summary>
    public static class DisplayFormats
    {
        /// <summary>
        /// Date and time shown in lists, logs and panels, for example 2025/01/31 13:05:09.
        /// </summary>
        public const string DateTimeFormat = "yyyy/MM/dd HH:mm:ss";
    }

    /// <summary>
    /// How date and time are written into suggested file names.
    /// </summary>
    public static class FileNameFormats
    {
        /// <summary>
        /// Date and time in a log file name, for example 20250131130509 (no character a file name cannot hold).
        /// </summary>
        public const string LogFileDateTimeFormat = "yyyyMMddHHmmss";
    }
}
