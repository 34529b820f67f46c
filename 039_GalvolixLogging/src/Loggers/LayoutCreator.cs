using NLog.Layouts;

namespace Galvolix.Logging.Loggers
{
    /// <summary>
    /// Layouts of <see cref="GalvolixFileTarget"/>. Times are UTC, like the file names.
    /// </summary>
    internal static class LayoutCreator
    {
        /// <summary>
        /// One entry: "2024-01-02T03:04:05.6789Z [INFO ] [12] message", then the exception on the next lines if there
        /// is one.
        /// </summary>
        public static Layout CreateLogContentLayout()
        {
            return Layout.FromString(@"${date:universalTime=true:format=yyyy-MM-ddTHH\:mm\:ss.ffffZ} [${level:uppercase=true:padding=-5}] [${threadid}] ${message}${onexception:${newline}${exception:format=tostring}}");
        }

        /// <summary>
        /// First line of a new file: the process and the index of the file since the target started.
        /// </summary>
        public static Layout CreateHeaderLayout(int fileIndex)
        {
            return Layout.FromString(@"# ${processname} (PID ${processid}) file " + fileIndex + @" started ${date:universalTime=true:format=yyyy-MM-ddTHH\:mm\:ss.ffffZ}");
        }
    }
}
