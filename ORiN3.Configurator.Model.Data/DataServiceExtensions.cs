using Design.ORiN3.Configurator.Model.Data;
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.Model.Data.DiffKey;

namespace ORiN3.Configurator.Model.Data
{
    public static class DataServiceExtensions
    {
        /// <summary>
        /// Registers the creator of the difference keys that the project data use.
        /// </summary>
        public static IServiceCollection AddDataServices(this IServiceCollection services)
            => services.AddSingleton<IDiffKeyDataCreator, DiffKeyDataCreator>();
    }
}
