/*
 * Creates a feed accessor for a package source, with an optional access token.
 */
namespace ORiN3.Configurator.Model.Packages {
    internal interface IPackageFeedAccessorFactory {
        IPackageFeedAccessor Create(string source, string? accessToken = null);
    }
}
