using System.IO;
using System.IO.Abstractions;
using System.Threading;
using System.Threading.Tasks;

namespace Galvolix.CommonUtilities.Packaging;

/// <summary>
/// Both overloads return OK only after the signature file checks and the NuGet signature
/// verification have both passed.
/// </summary>
public interface IPackageValidator
{
    /// <remarks>
    /// Prefer using this async method instead of calling this Task with a blocking <see cref="Task{TResult}.Result"/> call.
    /// </remarks>
    Task<ValidationResult> ValidateAsync(Stream packageFileStream, CancellationToken cancellationToken);

    /// <remarks>
    /// Prefer using this async method instead of calling this Task with a blocking <see cref="Task{TResult}.Result"/> call.
    /// </remarks>
    Task<ValidationResult> ValidateAsync(IFileInfo packageFile, CancellationToken cancellationToken);
}
