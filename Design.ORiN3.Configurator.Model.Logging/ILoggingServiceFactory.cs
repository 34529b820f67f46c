using System;
using System.Security.Cryptography.X509Certificates;

namespace Design.ORiN3.Configurator.Model.Logging
{
    /// <summary>
    /// Makes the system log service for a remote engine address.
    /// </summary>
    public interface ILoggingServiceFactory
    {
        ISystemLogService CreateSystemLogService(Uri uri, X509Certificate2? certificate);
    }
}
