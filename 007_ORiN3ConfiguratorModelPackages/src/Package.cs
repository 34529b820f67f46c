using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.Model.Packages;
using NuGet.Protocol.Core.Types;
#nullable enable
#nullable disable warnings
namespace ORiN3.Configurator.Model.Packages;

#if !ANKLET
internal
#else
public
#endif
class Package : IPackage
{
    public SortedList<string, PackageDetail> Details { get; private set; } = GetInitialized([]);

    private static readonly VersionComparer _comparer = new();

    public string Id { get; init; } = string.Empty;

    public bool Installed { get; internal set; }

    public string Description { get; init; } = string.Empty;

    public IEnumerable<string> Authors { get; init; } = [];

    public string IconUrl { get; init; } = string.Empty;

    public string LicenseUrl { get; init; } = string.Empty;

    public string ProjectUrl { get; init; } = string.Empty;

    public string Summary { get; init; } = string.Empty;

    public IEnumerable<string> Tags { get; init; } = [];

    public string Title { get; init; } = string.Empty;

    public bool Updatable { get; internal set; }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string _version = string.Empty;

    public string Version
    {
        get => _version;
        [param: System.Diagnostics.CodeAnalysis.AllowNull]
        set => _version = value ?? "Undefined";
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    System.Collections.Generic.IEnumerable<IPackageDetail> IPackage.Details { get => Details.Values; }

    internal static Package CreateFrom(IAvailableProviderData providerData)
    {
        return new Package()
        {
            Id = !string.IsNullOrEmpty(providerData.PackageInfo.Id) ?
                    providerData.PackageInfo.Id :
                    Path.GetFileNameWithoutExtension(providerData.ProviderConfig.ProviderPath) ?? providerData.ProviderConfig.UniqueId,
            Title = !string.IsNullOrEmpty(providerData.PackageInfo.Title) ?
                    providerData.PackageInfo.Title :
                    Path.GetFileNameWithoutExtension(providerData.ProviderConfig.ProviderPath) ?? providerData.ProviderConfig.UniqueId,
            Version = string.IsNullOrEmpty(providerData.PackageInfo.Version) ? providerData.ProviderConfig.Version : providerData.PackageInfo.Version,
            Description = providerData.PackageInfo.Description,
            Authors = [.. providerData.PackageInfo.Authors.Split(',', StringSplitOptions.TrimEntries)],
            IconUrl = providerData.PackageInfo.Icon,
            LicenseUrl = providerData.PackageInfo.License,
            ProjectUrl = providerData.PackageInfo.ProjectUrl,
            Tags = [.. providerData.PackageInfo.Tags.Split(' ', StringSplitOptions.RemoveEmptyEntries)],
            Details = GetInitialized([PackageDetail.CreateFrom(providerData)]),
        };
    }

    internal static Package CreateFrom(IPackageSearchMetadata package, List<IPackageSearchMetadata>? packageDetails)
    {
        var model = CreateFrom(package);
        foreach (var detail in packageDetails ?? [])
        {
            model.Details.Add(detail.Identity.Version.ToString(), PackageDetail.CreateFrom(detail));
        }
        return model;
    }

    private static Package CreateFrom(IPackageSearchMetadata data)
    {
        return new Package
        {
            Id = data.Identity.Id,
            Version = data.Identity.Version.ToString(),
            Description = data.Description,
            Authors = data.Authors.Split(',', StringSplitOptions.TrimEntries),
            IconUrl = data.IconUrl?.ToString() ?? string.Empty,
            LicenseUrl = data.LicenseUrl?.ToString() ?? string.Empty,
            ProjectUrl = data.ProjectUrl?.ToString() ?? string.Empty,
            Summary = data.Summary,
            Tags = data.Tags?.Split(',', StringSplitOptions.TrimEntries) ?? Array.Empty<string>(),
            Title = data.Title
        };
    }

    private static SortedList<string, PackageDetail> GetInitialized(IEnumerable<PackageDetail> details) => new(details.ToDictionary(x => x.Version, x => x), _comparer);
}
