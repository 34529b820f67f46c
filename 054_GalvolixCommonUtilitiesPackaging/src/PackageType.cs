/*
 * Lists the package kinds that the validator factory accepts.
 */
namespace Galvolix.CommonUtilities.Packaging;

public enum PackageType
{
    NuGet
}
