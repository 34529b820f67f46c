using System;

namespace Galvolix.CommonUtilities.Packaging;

/// <summary>
/// Returns a new validator on every call.
/// </summary>
public class PackageValidatorFactory : IPackageValidatorFactory
{
    public IPackageValidator Create(PackageType packageType)
    {
        return packageType switch
        {
            PackageType.NuGet => new NuGetPackageValidator(),

            _ => throw new ArgumentOutOfRangeException(nameof(packageType)) // In case somebody adds an enum but forgot to add a case here
        };
    }
}
