using Design.ORiN3.RemoteEngineEx.V1;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.RemoteEngine.Internal.V1
{
    /// <summary>
    /// The remote engine with its internal services: password, authorities, licences and the
    /// installed runtimes.
    /// </summary>
    public interface IRemoteEngineInternal : IRemoteEngineEx
    {
        /// <summary>
        /// Fails with a RemoteEngineClientException when the password is wrong or not set.
        /// </summary>
        Task CheckPasswordAsync(string password, bool noLog, CancellationToken token = default);

        Task ChangePasswordAsync(string currentPassword, string newPassword, CancellationToken token = default);

        IAsyncEnumerable<IGetAuthoritiesResult> GetAuthoritiesAsync(CancellationToken token);

        IAsyncEnumerable<IAuthResource> GetAuthorityResourcesAsync(CancellationToken token);

        Task ActivateLicenseAsync(string activationKey, CancellationToken token);

        IAsyncEnumerable<IAuthLicenseInfo> GetLicensesAsync(CancellationToken token);

        /// <summary>
        /// Returns the deactivation key.
        /// </summary>
        Task<string> DeactivateLicenseAsync(string licenseId, CancellationToken token);

        Task DeleteLicenseAsync(string licenseId, CancellationToken token);

        /// <summary>
        /// Returns the id the engine gave the new authority.
        /// </summary>
        Task<string> AddAuthorityAsync(IAuthority authority, CancellationToken token);

        /// <summary>
        /// Replaces the authority whose id is authority.Id.
        /// </summary>
        Task UpdateAuthorityAsync(IAuthority authority, CancellationToken token);

        Task DeleteAuthorityAsync(string id, CancellationToken token);

        Task<string[]> GetInstalledFrameworkVersionsAsync(CancellationToken token);
    }
}
