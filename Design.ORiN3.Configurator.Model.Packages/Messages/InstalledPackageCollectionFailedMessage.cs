/*
 * Carries the exception of the failed collection to its listeners; it is set once by the
 * constructor and is read-only after that.
 */
using System;

namespace Design.ORiN3.Configurator.Model.Packages.Messages
{
    /// <summary>
    /// Collecting the installed providers failed.
    /// </summary>
    public class InstalledPackageCollectionFailedMessage
    {
        public InstalledPackageCollectionFailedMessage(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }
}
