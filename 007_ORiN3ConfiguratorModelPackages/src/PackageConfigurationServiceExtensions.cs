/*
 * Registers the package-management services in a dependency-injection container and links a JSON
 * file section to the PackageFeed options. AddPackageConfigurationServices sets the HttpClient
 * defaults and registers each interface as a singleton, so every consumer in one container shares
 * a single instance. AddPackageFeed adds the JSON file as an optional configuration source that
 * reloads when the file changes. BindPackageFeed then binds that source's "PackageFeed" section.
 * For this to work, the file must be added to the builder whose root is later passed to
 * BindPackageFeed.
 */
using Design.ORiN3.Configurator.Model.Packages;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace ORiN3.Configurator.Model.Packages
{
    public static class PackageConfigurationServiceExtensions
    {
        public static IServiceCollection AddPackageConfigurationServices(this IServiceCollection services)
        {
            services.AddHttpClient()
                .ConfigureHttpClientDefaults(httpClientBuilder =>
                {
                    // ConfigureHttpClientDefaults applies to every client the factory builds,
                    // named or unnamed, so none of them logs its requests.
                    httpClientBuilder.RemoveAllLoggers();
                    httpClientBuilder.ConfigureHttpClient(client =>
                    {
                        // With an infinite timeout, HttpClient's own timer never ends a request.
                        // Any time limit has to come from a cancellation token that the caller
                        // passes.
                        client.Timeout = Timeout.InfiniteTimeSpan;
                    });
                });

            services.AddSingleton<IPackageConfigurationHandler, PackageConfigurationHandler>();
            services.AddSingleton<IPackageInstaller, PackageInstaller>();
            services.AddSingleton<IInstalledFrameworkVersionCollector, InstalledFrameworkVersionCollector>();
            services.AddSingleton<IInstalledFrameworkVersionCollection, InstalledFrameworkVersionCollection>();
            services.AddSingleton<IInstalledProviderCollector, InstalledProviderCollector>();
            services.AddSingleton<IInstalledProviderCollection, InstalledProviderCollection>();
            services.AddSingleton<IPublishedPackageCollector, PublishedPackageCollector>();
            services.AddSingleton<IPublishedPackageCollection, PublishedPackageCollection>();
            services.AddSingleton<IInvocationHelper, InvocationHelper>();
            services.AddSingleton<IPackageSourceHandler, PackageSourceHandler>();
            services.AddSingleton<IPackageFeedAccessorFactory, NuGetFeedAccessorFactory>();
            services.AddSingleton<Galvolix.CommonUtilities.Packaging.IPackageValidatorFactory, Galvolix.CommonUtilities.Packaging.PackageValidatorFactory>();
            services.AddSingleton<Galvolix.CommonUtilities.Packaging.IFrameworkVersionCompatibilityChecker, Galvolix.CommonUtilities.Packaging.FrameworkVersionCompatibilityChecker>();
            services.AddSingleton<Galvolix.CommonUtilities.Packaging.IFrameworkVersionParser, Galvolix.CommonUtilities.Packaging.FrameworkVersionParser>();
            return services;
        }

        public static IServiceCollection BindPackageFeed(this IServiceCollection services, IConfigurationRoot configuration)
        {
            // Binding is read when the options are resolved. Because the JSON source reloads on
            // change, IOptionsMonitor<PackageFeed> sees edits to the file, while
            // IOptions<PackageFeed> keeps the first value it bound.
            services.Configure<PackageFeed>(configuration.GetSection("PackageFeed"));
            return services;
        }

        public static Microsoft.Extensions.Configuration.IConfigurationBuilder AddPackageFeed(
            this Microsoft.Extensions.Configuration.IConfigurationBuilder builder
            , System.IO.Abstractions.IFileInfo fileInfo)
        {
            // With optional set to true, a missing file gives no keys instead of throwing. With
            // reloadOnChange set to true, the file is watched at this full path.
            return builder.AddJsonFile(fileInfo.FullName, optional: true, reloadOnChange: true);
        }

        public static Microsoft.Extensions.Configuration.IConfigurationBuilder AddPackageFeed(
            this Microsoft.Extensions.Configuration.IConfigurationBuilder builder
            , Func<System.IO.Abstractions.IFileInfo> getFileInfo)
        {
            // The delegate runs once, right here, so the file location is fixed when the builder
            // is set up and is not looked up again on reload.
            return builder.AddPackageFeed(getFileInfo());
        }
    }
}
