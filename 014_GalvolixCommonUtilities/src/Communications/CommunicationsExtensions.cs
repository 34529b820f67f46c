/*
 * Registers the given DelimiterOptions instance and the framing builder, parser and both finders
 * as singletons, so every resolved component shares one set of delimiters and the parser gets both
 * finders through its constructor.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Galvolix.CommonUtilities.Communications
{
    public static class CommunicationsExtensions
    {
        public static IServiceCollection AddCommunicationFramedDataServices(this IServiceCollection services, DelimiterOptions delimiterOptions)
        {
            return services
                .AddSingleton(delimiterOptions)
                .AddSingleton<IFramedDataBuilder, FramedDataBuilder>()
                .AddSingleton<IFramedDataParser, FramedDataParser>()
                .AddSingleton<IDelimiterFinder, DelimiterFinder>()
                .AddSingleton<IDelimiterIndexPairFinder, DelimiterIndexPairFinder>()
                ;
        }
    }
}
