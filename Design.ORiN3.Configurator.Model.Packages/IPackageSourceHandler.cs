using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.Configurator.Model.Packages
{
    /// <summary>
    /// The package feeds of the settings file and the one selected.
    /// </summary>
    public interface IPackageSourceHandler
    {
        IPackageSource? CurrentSource { get; set; }

        /// <summary>
        /// The feeds of the settings file, with the additional (not saved) ones after them when asked.
        /// </summary>
        IEnumerable<IPackageSource> GetSources(bool containAdditional);

        /// <summary>
        /// Writes the feeds to the settings file.
        /// </summary>
        Task SaveSourcesAsync(IEnumerable<IPackageSource> packageSources, CancellationToken cancellationToken);

        /// <summary>
        /// Encrypts an access token for storing; empty stays empty.
        /// </summary>
        string Encrypt(string input);

        string Decrypt(string input);
    }
}
