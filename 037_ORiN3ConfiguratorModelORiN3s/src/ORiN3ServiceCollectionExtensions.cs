/*
 * Registers the ORiN3 model services with a Microsoft dependency injection container, so consumers
 * resolve them by interface; each is a singleton, so every dependent shares one instance per
 * service provider.
 */
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.Model.ORiN3s.Attaching;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.Model.ORiN3s.Attaching;
using ORiN3.Configurator.Model.ORiN3s.Containers;
using ORiN3.Configurator.Model.ORiN3s.ValueSerialization;

namespace ORiN3.Configurator.Model.ORiN3s;

public static class ORiN3ServiceCollectionExtensions
{
    /// <summary>
    /// Returns the collection it was given, so calls can be chained; calling it twice adds
    /// duplicate registrations, and resolving a single service then yields the last one added.
    /// </summary>
    public static IServiceCollection AddORiN3sServices(this IServiceCollection services)
    {
        return services
            .AddSingleton<IAvailableProvidersStore, AvailableProvidersStore>()
            .AddSingleton<IObjectValueDeserializer, ObjectValueDeserializer>()
            .AddSingleton<IObjectValueSerializer, ObjectValueSerializer>()
            .AddSingleton<IORiN3Attacher, ORiN3Attacher>()
            .AddSingleton<IORiN3ContainerDisposer, ORiN3ContainerDisposer>()
            .AddSingleton<IORiN3Containers, ORiN3Containers>()
            .AddSingleton<IValueDeserializer, ValueDeserializer>()
            .AddSingleton<IValueSerializer, ValueSerializer>()
            .AddSingleton<IRemoteEngineConnectionStatus, RemoteEngineHealthChecker>()
            .AddSingleton<IRemoteEngineManualUriGetter, RemoteEngineManualUriGetter>()
            .AddSingleton<IRemoteEngineGetter, RemoteEngineGetter>()
            .AddSingleton<IProviderDataSelector, ProviderDataSelector>();
    }
}
