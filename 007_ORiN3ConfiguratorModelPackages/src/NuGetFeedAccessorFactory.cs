using ORiN3.Provider.Config;
#nullable enable
namespace ORiN3.Configurator.Model.Packages;

#if !ANKLET
internal
#else
public
#endif
class NuGetFeedAccessorFactory : IPackageFeedAccessorFactory
{
    public IPackageFeedAccessor Create(string source, string? accessToken = null)
    {
        return new NuGetFeedAccessor(source, accessToken);
    }
}
