/*
 * Registers one shared GalvolixLogService with dependency injection, exposes it as a gRPC
 * endpoint, and calls its Stop method when the application begins shutting down. Registration must
 * run during service setup, before mapping resolves that singleton.
 */
using Galvolix.Logging.Service;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.Builder;

namespace Galvolix.AspNetCore.Logging
{
    public static class GalvolixLogServiceExtensions
    {
        public static global::Microsoft.Extensions.DependencyInjection.IServiceCollection AddGalvolixLogService
            (
                this global::Microsoft.Extensions.DependencyInjection.IServiceCollection services
            )
        {
            // TryAdd keeps any existing GalvolixLogService registration, so repeated calls add no
            // second one.
            services.TryAddSingleton<GalvolixLogService>();
            return services;
        }
        
        public static void MapGalvolixLogService
            (
                this IEndpointRouteBuilder builder
            )
        {
            // Resolving here requires AddGalvolixLogService to have been called first; otherwise
            // GetRequiredService throws at startup.
            var galvolixLogService = builder.ServiceProvider.GetRequiredService<GalvolixLogService>();
			// Stop is invoked when the host starts graceful shutdown.
			builder.ServiceProvider.GetRequiredService<IHostApplicationLifetime>().ApplicationStopping.Register(galvolixLogService.Stop);
			builder.MapGrpcService<GalvolixLogService>();
        }
    }
}
