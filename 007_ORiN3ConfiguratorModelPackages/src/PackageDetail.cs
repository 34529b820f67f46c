/*
 * Builds the package description exposed as IPackageDetail, either from an installed provider's
 * local data or from NuGet search metadata. The private constructor forces every instance to be
 * made through the two static factories, which fill the internal setters and the private backing
 * fields. Only the local-data factory sets Installed to true. Only the search-metadata factory
 * fills DependencyGroups, and TargetFrameworks is derived from those groups. Each instance gets a
 * fresh Guid Id, so two details of the same package never share an Id.
 */
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.Model.Packages;
using NuGet.Packaging;
using NuGet.Protocol.Core.Types;
using System.Diagnostics;

namespace ORiN3.Configurator.Model.Packages
{
    /// <inheritdoc/>
    /// <remarks>
    /// ローカルファイルからの情報、<see cref="IPackageSearchMetadata"/> からの情報の双方を扱う。
    /// ローカルファイルからの場合は <see cref="Published"/> は常にEmptyである。
    /// 一方、 <see cref="IPackageSearchMetadata"/> からの場合は <see cref="Installed"/> は常にfalseである。
    /// </remarks>
    internal class PackageDetail : IPackageDetail
    {
        #region ### IPackageDetail ###
        /// <inheritdoc/>
        public bool Installed { get; internal set; } = false;
        /// <inheritdoc/>
        public Guid Id { get; } = Guid.NewGuid();
        /// <inheritdoc/>
        public string ProviderUniqueId { get; internal set; } = string.Empty;
        /// <inheritdoc/>
        public string ProviderVersion { get; internal set; } = string.Empty;
        /// <inheritdoc/>
        public string Name => _name ?? string.Empty;
        /// <inheritdoc/>
        public string Description { get; internal set; } = string.Empty;
        /// <inheritdoc/>
        public string LicenseUrl { get; internal set; } = string.Empty;
        /// <inheritdoc/>
        public string Published { get; internal set; } = string.Empty;
        /// <inheritdoc/>
        public string ProjectURL { get; internal set; } = string.Empty;

        /// <inheritdoc/>
        public string[] Tags { get; internal set; } = Array.Empty<string>();

        /// <inheritdoc/>
        public string AtId { get; init; } = string.Empty;

        /// <inheritdoc/>
        public int Downloads { get; init; } = -1;
        /// <inheritdoc/>
        public PackageDependencyGroup[] DependencyGroups { get; internal set; } = Array.Empty<PackageDependencyGroup>();
        /// <inheritdoc/>
        public string Author => _author ?? string.Empty;

        /// <inheritdoc/>
        public string Version => _version ?? "Undefined";

        /// <inheritdoc/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string Value => Version;

        /// <inheritdoc/>
        public string[] TargetFrameworks => DependencyGroups.Select(it => it.TargetFramework.ToString()).ToArray();
        #endregion

        /// <summary>
        /// These backing fields stay null until a factory sets them. The public getters turn null
        /// into an empty string, or "Undefined" for Version, so callers never receive null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string? _name = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string? _author = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string? _version = null;

        private PackageDetail()
        { }

        /// <summary>
        /// Name falls back from PackageInfo.Title to the provider file name without its extension.
        /// Version falls back from PackageInfo.Version to ProviderConfig.Version. If that second
        /// value is null, Version reads "Undefined"; if it is an empty string, Version shows an
        /// empty string.
        /// </summary>
        internal static PackageDetail CreateFrom(IAvailableProviderData providerData)
        {
            var detail = new PackageDetail()
            {
                Installed = true,
                ProviderUniqueId = providerData.ProviderConfig.UniqueId,
            };

            detail.ProviderVersion = providerData.ProviderConfig.Version ?? string.Empty;

            detail.Description = providerData.PackageInfo.Description;
            detail.LicenseUrl = providerData.PackageInfo.License;
            detail.ProjectURL = providerData.PackageInfo.ProjectUrl;
            // Local tags are separated by spaces and empty pieces are dropped, so "a  b" gives
            // ["a","b"].
            detail.Tags = providerData.PackageInfo.Tags.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            detail._author = providerData.PackageInfo.Authors;
            // Example: an empty Title and the ProviderPath "plugins/Sample.dll" give the name
            // "Sample". UniqueId is used only when GetFileNameWithoutExtension returns null, which
            // happens for a null path.
            detail._name = !string.IsNullOrEmpty(providerData.PackageInfo.Title)
                ? providerData.PackageInfo.Title
                : Path.GetFileNameWithoutExtension(providerData.ProviderConfig.ProviderPath) ?? providerData.ProviderConfig.UniqueId;
            // ローカルファイルからVersionが取れないことあり（RemoteEngine GitHub版）
            detail._version = string.IsNullOrEmpty(providerData.PackageInfo.Version)
                ? providerData.ProviderConfig.Version : providerData.PackageInfo.Version;
            return detail;
        }

        /// <summary>
        /// ProviderUniqueId and ProviderVersion keep their empty defaults here, because search
        /// metadata does not set them.
        /// </summary>
        internal static PackageDetail CreateFrom(IPackageSearchMetadata detail)
        {
            var packageDetail = new PackageDetail()
            {
                Description = detail.Description,
            };

            // The URLs and the publish date may be absent, so each falls back to an empty string.
            // Published uses DateTimeOffset.ToString, whose format follows the current culture.
            packageDetail.LicenseUrl = detail.LicenseUrl?.ToString() ?? string.Empty;
            packageDetail.Published = detail.Published?.ToString() ?? string.Empty;
            packageDetail.ProjectURL = detail.ProjectUrl?.ToString() ?? string.Empty;
            // Remote tags are separated by commas and trimmed, but empty entries are kept, so "a,
            // ,b" gives ["a","","b"].
            packageDetail.Tags = detail.Tags?.Split(',', StringSplitOptions.TrimEntries) ?? Array.Empty<string>();
            // TargetFrameworks yields one entry per group copied here, in the same order.
            packageDetail.DependencyGroups = detail.DependencySets.ToArray();
            packageDetail._author = detail.Authors;
            packageDetail._name = detail.Title;
            // The version always comes from the package identity. Title and Authors may be null,
            // in which case Name and Author read as empty.
            packageDetail._version = detail.Identity.Version.ToString();
            return packageDetail;
        }
    }
}
