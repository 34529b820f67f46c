/*
 * Declares the factory that picks a validator by package type.
 */
namespace Galvolix.CommonUtilities.Packaging;

public interface IPackageValidatorFactory
{
    IPackageValidator Create(PackageType packageType);
}
