/*
 * Declares a provider's package metadata as read-only strings, one property per field, with no
 * behaviour.
 */
namespace Design.ORiN3.RemoteEngineEx.V1
{
    /// <summary>
    /// The package metadata of a provider.
    /// </summary>
    public interface IProviderPackageInfo
    {
        /// <summary>
        /// Every field, the id and version included, is a plain string, so this interface checks no
        /// format.
        /// </summary>
        string Id { get; }

        string Version { get; }

        string Description { get; }

        string Authors { get; }

        string Title { get; }

        string ProjectUrl { get; }

        string License { get; }

        string Icon { get; }

        string ReleaseNotes { get; }

        string Copyright { get; }

        string Tags { get; }
    }
}
