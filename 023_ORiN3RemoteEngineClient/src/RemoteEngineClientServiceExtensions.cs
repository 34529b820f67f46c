/*
 * Registers the channel pool and the remote engine client provider as singletons, so every
 * resolved provider uses one shared pool.
 */
using Design.ORiN3.GrpcChannelUtilities;
using Design.ORiN3.RemoteEngine.Client;
using Microsoft.Extensions.DependencyInjection;

namespace ORiN3.RemoteEngine.Client;

/// <summary>
/// <see cref="IRemoteEngineClientProvider"/>を提供するクラスに対して拡張メソッドを提供します。
/// </summary>
public static class RemoteEngineClientServiceExtensions
{
    /// <summary>
    /// <see cref="IRemoteEngineClientProvider"/>のサービスを追加します。
    /// </summary>
    /// <param name="services"></param>
    /// <returns>呼び出し元のサービスコレクション。</returns>
    public static IServiceCollection AddRemoteEngineClientServices(this IServiceCollection services)
    {
        // The container creates this singleton, so it disposes the pool with the root service
        // provider, which releases the cached channels.
        services.AddSingleton<IGrpcChannelPool, GrpcChannelPool>();
        services.AddSingleton<IRemoteEngineClientProvider, RemoteEngineClientProvider>();
        return services;
    }
}
