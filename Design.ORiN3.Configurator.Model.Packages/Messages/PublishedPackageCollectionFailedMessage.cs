using System;

namespace Design.ORiN3.Configurator.Model.Packages.Messages
{
    /// <summary>
    /// Collecting the packages of the feed failed.
    /// </summary>
    public class PublishedPackageCollectionFailedMessage
    {
        public PublishedPackageCollectionFailedMessage(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }
}
