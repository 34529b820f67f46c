/*
 * Converter that does nothing: it completes at once and leaves the work directory untouched.
 */
using System.IO.Abstractions;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Migration;

internal class EmptyDirectoryConverter : IDirectoryContentsConverter
{
    public Task ConvertAsync(IDirectoryInfo workDir, CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }
}
