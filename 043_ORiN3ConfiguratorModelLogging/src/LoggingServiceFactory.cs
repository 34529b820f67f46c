/*
 * Creates SystemLogService instances on request, giving each one the gRPC channel pool received
 * through the constructor together with the caller's endpoint URI and client certificate.
 */
using System;
using Design.ORiN3.Configurator.Model.Logging;
using Design.ORiN3.GrpcChannelUtilities;
using ORiN3.Configurator.Model.Logging;

namespace ORiN3.Configurator.Model.Logging
{
    public class LoggingServiceFactory : ILoggingServiceFactory
    {
        private IGrpcChannelPool _grpcChannelPool;

        public LoggingServiceFactory(IGrpcChannelPool grpcChannelPool)
        {
            _grpcChannelPool = grpcChannelPool;
        }

        /// <summary>
        /// Each call builds a new service object.
        /// </summary>
        public ISystemLogService CreateSystemLogService(Uri uri, System.Security.Cryptography.X509Certificates.X509Certificate2 certificate)
            => new SystemLogService(_grpcChannelPool, uri, certificate);
    }
}
