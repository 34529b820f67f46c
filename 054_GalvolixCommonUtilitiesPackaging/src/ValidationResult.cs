namespace Galvolix.CommonUtilities.Packaging;

/// <summary>
/// OK must stay first, so that the default value means success.
/// </summary>
public enum ValidationResult
{
    OK,
    UnsignedPackage,
    CmsDecodeFailed,
    InvalidSignature,
    NotSupportedHashAlgorithm,
    PackageIntegrityCheckFailed,
    InvalidSigningTime,

    /// <summary>
    /// The name the installer (006) checks for: the same value as OK.
    /// </summary>
    Trusted = OK
}
