/*
 * Public contract for converting the contents of a given working directory, asynchronously.
 */
using System.IO.Abstractions;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Migration;

public interface IDirectoryContentsConverter
{
	Task ConvertAsync(IDirectoryInfo workDir, CancellationToken cancellationToken);
}
