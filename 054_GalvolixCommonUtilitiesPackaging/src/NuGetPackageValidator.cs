/*
 * Validates a signed NuGet package from a file or a stream in two stages. It first reads the
 * .signature.p7s entry from the zip archive, decodes it as CMS, checks the signature bytes, parses
 * the signed content and checks that the signing time falls within the signer certificate's
 * validity. It then runs NuGet's signature verifier with a trust-and-validity provider and an
 * integrity provider. The first failing stage decides the ValidationResult, and later stages do
 * not run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Abstractions;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using NuGet.Common;
using NuGet.Packaging;
using NuGet.Packaging.Signing;

namespace Galvolix.CommonUtilities.Packaging;

/// <summary>
/// A validator for <c>.nupkg</c> packages resulting from the <c>nuget pack</c> command, which doesn't sign the package but signs the signature file.
/// </summary>
internal class NuGetPackageValidator : IPackageValidator
{
    /// <summary>
    /// Looked up as an entry at the archive root. If it is missing, the package counts as unsigned.
    /// </summary>
    private const string SignatureFileName = ".signature.p7s";

    public async Task<ValidationResult> ValidateAsync(IFileInfo packageFile, CancellationToken cancellationToken)
    {
        // A missing file raises an exception instead of returning a ValidationResult.
        if (!packageFile.FileSystem.File.Exists(packageFile.FullName))
        {
            throw new FileNotFoundException(packageFile.FullName);
        }

        using var stream = packageFile.FileSystem.File.OpenRead(packageFile.FullName);
        return await ValidateAsync(stream, cancellationToken)
                  .ConfigureAwait(continueOnCapturedContext: false);
    }

    public async Task<ValidationResult> ValidateAsync(Stream packageFileStream, CancellationToken cancellationToken)
    {
        // The local checks run first, and any result other than OK returns at once without calling
        // the NuGet verifier.
        var coreValidationResult = ValidateCore(packageFileStream);

        if (coreValidationResult != ValidationResult.OK)
        {
            return coreValidationResult;
        }

        // Only the token is passed, so the strict defaults apply. Unsigned packages, untrusted
        // signatures, missing timestamps and unknown revocation are all rejected, and revocation
        // is checked online. Every kind of verifier failure maps to InvalidSignature.
        var verifySignaturesResult = await VerifySignaturesAsync(packageFileStream, cancellationToken: cancellationToken)
                                        .ConfigureAwait(continueOnCapturedContext: false);

        return verifySignaturesResult.IsValid ? ValidationResult.OK : ValidationResult.InvalidSignature;
    }

    private static ValidationResult ValidateCore(Stream packageFileStream)
    {
        // Any read error, such as a stream that is not a zip, collapses into UnsignedPackage, the
        // same as a missing entry.
        if (!TryReadSignatureFile(packageFileStream, out var signatureFileBytes))
        {
            return ValidationResult.UnsignedPackage;
        }

        var signedCms = new SignedCms();

        try
        {
            signedCms.Decode(signatureFileBytes);
        }
        catch
        {
            return ValidationResult.CmsDecodeFailed;
        }

        try
        {
            // Checks only the cryptographic signature, not the certificate chain. Chain trust is
            // left to the NuGet verifier.
            signedCms.CheckSignature(verifySignatureOnly: true); // Fails if signature verification fails
        }
        catch
        {
            return ValidationResult.InvalidSignature;
        }

        // The signed content must have exactly two lines, a version and a hash, or the package is
        // rejected.
        if (!SignatureContent.TryParse(signedCms.ContentInfo, out var signatureContent))
        {
            return ValidationResult.InvalidSignature;
        }

        // Only the first signer is examined.
        var signerInfo = signedCms.SignerInfos[0];

        var (signingTimeNotBefore, signingTimeNotAfter) = GetSigningTime(signerInfo);

        var signerCertitificate = signerInfo.Certificate;

        // Both ends are inclusive. For example, a certificate valid from Jan 1 to Dec 31 accepts a
        // signing time of Dec 31 itself but rejects one on the next day.
        if (!Between(signingTimeNotBefore, signerCertitificate.NotBefore, signerCertitificate.NotAfter) ||
            !Between(signingTimeNotAfter, signerCertitificate.NotBefore, signerCertitificate.NotAfter))
        {
            return ValidationResult.InvalidSigningTime;
        }

        return ValidationResult.OK;
    }

    /// <summary>
    /// Exposes every setting of SignedPackageVerifierSettings as an optional parameter. The
    /// defaults deny every allowance except reporting unknown revocation.
    /// </summary>
    public static async Task<VerifySignaturesResult> VerifySignaturesAsync(
        Stream packageStream,
        bool allowUnsigned = false,
        bool allowIllegal = false,
        bool allowUntrusted = false,
        bool allowIgnoreTimestamp = false,
        bool allowMultipleTimestamps = false,
        bool allowNoTimestamp = false,
        bool allowUnknownRevocation = false,
        bool reportUnknownRevocation = true,
        VerificationTarget verificationTarget = VerificationTarget.Repository,
        SignaturePlacement signaturePlacement = SignaturePlacement.PrimarySignature,
        SignatureVerificationBehavior signatureVerificationBehavior = SignatureVerificationBehavior.Never,
        RevocationMode revocationMode = RevocationMode.Online,
        CancellationToken cancellationToken = default)
    {
        // Reads the caller's stream, the same one that ValidateCore already read through a zip
        // archive.
        var packageReader = new PackageArchiveReader(packageStream);

        // The integrity provider compares the package contents with the signed hash. The other
        // provider checks signer trust and validity.
        var verifier = new PackageSignatureVerifier(
            new ISignatureVerificationProvider[]
                {
                    new SignatureTrustAndValidityVerificationProvider(),
                    new IntegrityVerificationProvider()
                });

        var settings = new SignedPackageVerifierSettings(
            allowUnsigned,
            allowIllegal,
            allowUntrusted,
            allowIgnoreTimestamp,
            allowMultipleTimestamps,
            allowNoTimestamp,
            allowUnknownRevocation,
            reportUnknownRevocation,
            verificationTarget,
            signaturePlacement,
            signatureVerificationBehavior,
            revocationMode);

        return await verifier.VerifySignaturesAsync(packageReader, settings, cancellationToken)
                                .ConfigureAwait(continueOnCapturedContext: false);
    }

    /// <summary>
    /// Returns the same instant twice. The first signed attribute holding a Pkcs9SigningTime wins,
    /// and its value is converted to UTC.
    /// </summary>
    private static (DateTime start, DateTime end) GetSigningTime(SignerInfo signerInfo)
    {
        DateTime start, end;
        // Used when no signing-time attribute exists, so the current UTC time is then checked
        // against the certificate's validity instead.
        start = end = DateTime.UtcNow;

        var signedAttributesEnumerator = signerInfo.SignedAttributes
                                                   .GetEnumerator();

        while (signedAttributesEnumerator.MoveNext())
        {
            if (signedAttributesEnumerator.Current.Values.OfType<Pkcs9SigningTime>()
                                                         .FirstOrDefault() is { } pkcs9SigningTime)
            {
                start = end = pkcs9SigningTime.SigningTime.ToUniversalTime();
                break;
            }
        }

        return (start, end);
    }

    /// <summary>
    /// Holds the parsed lines of the CMS content: the version and the hash algorithm with its
    /// value.
    /// </summary>
    private class SignatureContent
    {
        public Oid ContentType { get; init; } = new();

        public string Version { get; init; } = string.Empty;

        public Oid HashAlgorithm { get; init; } = new();

        public string HashValue { get; init; } = string.Empty;

        private SignatureContent() { }

        public static bool TryParse(ContentInfo contentInfo, [NotNullWhen(returnValue: true)] out SignatureContent? signatureContent)
        {
            try
            {
                // Sample content:
                //   Version:1
                //   2.16.840.1.101.3.4.2.1-Hash:hash

                var pairStrings = Encoding.ASCII.GetString(contentInfo.Content)
                    .Replace("\r\n", "\n")
                    .Split("\n", StringSplitOptions.RemoveEmptyEntries);

                // The exception is caught below, so TryParse returns false.
                if (pairStrings.Length != 2)
                {
                    throw new FormatException();
                }

                // A line without a colon makes x[1] throw, and the catch turns that into false.
                // Any text after a second colon is dropped.
                var pairs = pairStrings
                    .Select(x => x.Split(":"))
                    .Select(x => new KeyValuePair<string, string>(x[0], x[1]));

                var version = pairs.ElementAt(0);
                var hash = pairs.ElementAt(1);

                // The hash key loses its "-Hash" suffix and is resolved as an OID value. An
                // unknown OID or a key shorter than the suffix throws, and the catch returns
                // false.
                signatureContent = new SignatureContent
                {
                    ContentType = contentInfo.ContentType,

                    Version = version.Value,

                    HashAlgorithm = Oid.FromOidValue(hash.Key[0..^"-Hash".Length], OidGroup.All),

                    HashValue = hash.Value
                };

                return true;
            }
            catch
            {
                signatureContent = null;
                return false;
            }
        }
    }

    private static bool TryReadSignatureFile(Stream packageFileStream, [NotNullWhen(returnValue: true)] out byte[]? contents)
    {
        contents = null;

        try
        {
            // leaveOpen keeps the caller's stream usable for the later NuGet verification and for
            // disposal by the caller.
            using var archive = new ZipArchive(packageFileStream, ZipArchiveMode.Read, leaveOpen: true);

            if (archive.GetEntry(SignatureFileName) is not { } entry)
            {
                return false;
            }

            // The entry is copied fully into memory, so the signature bytes outlive the archive.
            using var memStream = new MemoryStream();
            using (var entryStream = entry.Open())
            {
                entryStream.CopyTo(memStream);
            }

            contents = memStream.ToArray();
            return true;
        }
        catch
        {
            return false;
        }
    }

    private static bool Between(DateTime value, DateTime start, DateTime end)
    {
        return start <= value && value <= end;
    }
}
